/*
 * Wraps the Heyzap rewarded-ad calls in static methods that share one isInited flag. Init runs
 * once, and only on Android or iPhone: it registers Callback as the SDK's network listener and
 * then starts the SDK. Until Init succeeds, Show and Fetch do nothing. SDK events arrive in
 * Callback, which invokes the assigned luaFun only for two specific network/callback pairs.
 */
namespace LuaFramework
{
    using UnityEngine;
    using LuaInterface;
    using Heyzap;

    public class HeyzapAdsManager
    {
        public static bool isInited = false;
        private static bool isDebug;
        public static LuaFunction luaFun = null;
        public HeyzapAdsManager() {}

        public static void Init() {
            if ((Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)) {
                if (AppConst.isLd()) {
                    return;
                }
                if(isInited)
                {
                    return;
                }
                // The flag is set before the listener is registered and the SDK is started, so any
                // later Init call returns at the check above.
                isInited = true;
                
                HeyzapAds.NetworkCallbackListener networkCallbackListener = delegate(string network, string callback)
                {
                    Callback(network, callback);
                };
                HeyzapAds.SetNetworkCallbackListener(networkCallbackListener);

                HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
            }

        }

        public static void SetDebug(bool b)
        {
            isDebug = b;
        }


        public static void Show() {
            if(isInited)
                HZIncentivizedAd.Show();
        }
        public static void Fetch() {
            if(isInited)
            {
                bool check_available = HZIncentivizedAd.IsAvailable();
                // Availability is read before Fetch, so the debug log shows the state from before
                // this request.
                if(isDebug)
                    ErrorLog.Log("Fetch:" + check_available);
                HZIncentivizedAd.Fetch();
            }
        }

        /// <summary>
        /// Unlike Show and Fetch, this does not check isInited.
        /// </summary>
        public static bool IsAvailable() {
            return HZIncentivizedAd.IsAvailable();
        }

        public static void TestSuite() {
            HeyzapAds.ShowMediationTestSuite();
        }

        public static void Callback(string network, string callback)
        {
            if(isDebug)
                ErrorLog.Log(network + "...." + callback);
             
            if(luaFun != null)
            {
                
                if(isDebug)
                    Util.LogOnScreen(network + "...." + callback);
                // && binds tighter than ||, so luaFun fires when either exact network/callback
                // pair matches; any other event is only logged.
                if(network == "facebook" && callback == "logging_impression" || 
                    network == "unityads" && callback == "incentivized_result_complete")
                    luaFun.Call();
            }
        }

        
    }

}
