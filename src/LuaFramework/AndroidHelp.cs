/*
 * Thin wrappers that call Java methods on the current Unity Android activity through the JNI
 * bridge. They cover dialogs, vibration, an APK download prompt, an alias and memory use. Each
 * call fetches currentActivity from UnityPlayer afresh, and the strings the Java methods return
 * are discarded.
 */
using UnityEngine;
using System;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
namespace LuaFramework
{
    public class AndroidHelp
    {
        public static void MyShowDialog(string tips, string content)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            string str = jo.Call<string>("ShowDialog", tips, content);
        }

        /// <summary>
        /// Unlike the other helpers this is an instance method, so callers need an AndroidHelp
        /// object.
        /// </summary>
        public void MySetVibrator()
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            string str = jo.Call<string>("SetVibrator");
        }

        public static void DownLoadApk(string path)
        {
            Util.LogOnScreen("DownLoadApk");
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // Passed to ShowDownDialog in this order: a title, the message, the download path,
            // then the APK file name.
            string[] strArray = new string[4]
            {
                "tips",
                "The installation package has been updated, please update it",
                path,
                "Zombies.apk",
            };
            Util.LogOnScreen("开始已下载：" + strArray[2]);
            string str = jo.Call<string>("ShowDownDialog", strArray);
        }

        public static void SetAlias(string alias)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            string str = jo.Call<string>("SetAlias", alias);
        }

        public static int GetUseMemory()
        {
            // Stays -1 when any step throws, such as when the app is not running on Android;
            // otherwise the float result is truncated toward zero.
            int m = -1;
            try
            {

                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
                // GetMemory is a static Java method on the game's own activity class, called with
                // the current activity as its argument.
                AndroidJavaClass jm = new AndroidJavaClass("com.evdero.zombies2.MainActivity");
                float  memory = jm.CallStatic<float>("GetMemory", activity);
                m = (int)memory;
            }
            catch (Exception e)
            {
                UnityEngine.Debug.Log("com.evdero.zombies2.MainActivity GetMemory: " + e.Message);
            }
            return m;
        }
    }
}
