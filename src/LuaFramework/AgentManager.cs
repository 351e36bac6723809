/*
 * Static stub for an SDK agent: Init, Show and Pause do nothing, and isRewardedVideoAvailable
 * always returns false.
 */
namespace LuaFramework
{
    /// <summary>
    /// SDK代理
    /// </summary>
    public class AgentManager
    {
        static bool isInited = false;
        public AgentManager()
        {
        }

        public static void Init(){
        }

        public static void Show()
        {
        }

        public static bool isRewardedVideoAvailable()
        {
            return false;
        }

        public static void Pause(bool pauseStatus) 
        {
        }
    }
}
