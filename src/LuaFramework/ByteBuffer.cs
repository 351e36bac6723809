namespace LuaFramework {
    /// <summary>
    /// Message buffer of the unused SocketClient.SendMessage path.
    /// </summary>
    public class ByteBuffer {
    }
}
