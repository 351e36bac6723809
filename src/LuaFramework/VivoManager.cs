/*
 * Static wrappers that call methods by name on the current Android activity through
 * UnityPlayer.currentActivity. Each call looks the activity up again, so no Java object is cached
 * between calls. They work only on Android, where the activity must define login, pay,
 * reportRoleInfo and exit with matching string parameters.
 */
using UnityEngine;
using System.Collections.Generic;

namespace LuaFramework {
    public class VivoManager
    {
        private static Dictionary<string, AndroidJavaObject> payDict;
        private static Dictionary<string, AndroidJavaObject> orderDict;

        public VivoManager()
        {

        }
        public static void Login()
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("login");
        }

        /// <summary>
        /// All five values are passed to the Java pay method as strings in this order. The log line
        /// includes every value except the signature.
        /// </summary>
        public static void DoPayReq(string mallName, string mallDesc, string price, string vivoSignature, string transNo)
        {
			Debug.Log ("DoPayReq:" + mallName + "_" +
				mallDesc + "_" +
				price + "_" +
				transNo);
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("pay", mallName, mallDesc, price, vivoSignature, transNo);
        }

        /// <summary>
        /// Level and server id are passed as strings, so callers format numbers before calling.
        /// </summary>
        public static void ReportRoleInfo(string role_id, string role_level, string role_name, string server_id, string server_name)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("reportRoleInfo", role_id, role_level, role_name, server_id, server_name);

        }

        public static void exit()
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("exit");

        }
        
    }
}
