namespace LuaFramework {
    /// <summary>
    /// Socket test hook: each decoded server message as JSON text.
    /// </summary>
    public class TestSocket {
        public static void SocketBack(string str) {
            if (AppConst.DebugMode) {
                Util.LogOnScreen("socket:" + str);
            }
        }
    }
}
