/*
 * Wraps the AppsFlyer SDK for a few release channels, identified by AppConst.socketType 4, 2005,
 * 1010 or 1011, or by the isTest switch. Awake registers the static Instance, keeps the object
 * across scene loads, and on iOS or Android starts the SDK and stores its ID in AppConst.
 * TrackEvent repeats the same channel check, then sends an event only if Awake enabled it.
 */
using System.Collections.Generic;
using System;
using System.Runtime.InteropServices;

namespace LuaFramework{
    public class AppsFlyerManager : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// Private and never reassigned in this class, so in practice only isEnable decides whether
        /// TrackEvent sends.
        /// </summary>
        private  bool isReady = true;	//看flyer有没有返回正常启动值
		private bool tokenSent;
		/// <summary>
		/// Set only in Awake on iPhone or Android, so TrackEvent sends nothing on other platforms.
		/// </summary>
		private bool isEnable;
		public UnityEngine.GameObject text;
		private static bool isTest=false;

		public static AppsFlyerManager Instance;

		void Awake(){
			// Assigned before the channel check, so Instance points at this component even when
			// SDK setup is skipped.
			Instance=this;
			if(!(AppConst.socketType == 4 || 
			AppConst.socketType == 2005 ||
			AppConst.socketType == 1010 ||
			AppConst.socketType == 1011) && !isTest){
				return;
			}
			
			UnityEngine.Object.DontDestroyOnLoad(this);
			if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer || UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android) {
				if(isTest){
					AppsFlyer.setIsDebug (true);
				}
				isEnable = true;
				AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY");//无scheme
				AppsFlyer.setAppID ("YOUR_APP_ID");
				AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks");
				AppsFlyer.enableUninstallTracking("YOUR_SENDER_ID");
				AppConst.device_type = 1;
				AppConst.appsFlyerId = AppsFlyer.getAppsFlyerId();
				Util.LogOnScreen("flyerId:"+AppConst.appsFlyerId+"  device_type:"+AppConst.device_type);
			}
		}

		public void TrackEvent(string event_name,string jsons=null){
            if(!(AppConst.socketType == 4 || 
			AppConst.socketType == 2005 ||
			AppConst.socketType == 1010 ||
			AppConst.socketType == 1011) && !isTest){
				return;
			}
			Util.LogOnScreen ("TrackEvent"+isReady+"_"+isEnable);
			if (isReady && isEnable) {
				// A null or empty payload still sends the event, with an empty parameter
				// dictionary.
				if(string.IsNullOrEmpty(jsons)){
					UnityEngine.Debug.Log("appsflyer event："+event_name);
					AppsFlyer.trackRichEvent (event_name, new Dictionary<string, string> ());
				}else{
					Dictionary<string,string> dict = new Dictionary<string,string> ();
					var obj = MyJson.Parse(jsons);
					var objdict = obj.asDict();
					// Each top-level key of the parsed JSON object becomes one event parameter,
					// and its value is converted with AsString.
					foreach(var item in objdict.Keys){
						dict.Add(item,objdict[item].AsString());
					}
					AppsFlyer.trackRichEvent (event_name,dict);
				}
			}
		}
		#region 用户ID
		public void GetAdvertisingId(){
			UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer");
			UnityEngine.AndroidJavaObject currentActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("currentActivity");
            string[] parameters = new string[0];
			// Calls the Java method GetAdvertisingId on the current Android activity with no
			// arguments, so it only works on Android.
			string id = currentActivity.Call<string> ("GetAdvertisingId",parameters);
			// Releases the Java object references; only the returned string is used after this.
			currentActivity.Dispose();
			jc.Dispose();
			Util.LogOnScreen (id);
		}
		void MessageFromAndroid(string result) {
			Util.LogOnScreen ("MessageFromAndroid:"+result);
		}

		#endregion


	}
}
