/*
 * Each billing call becomes a Java call of the same name on the current Android activity. The
 * activity is fetched once through the UnityPlayer class and then cached. Call and IabSetupSuccess
 * both go through the Activity property, whose null answer off Android ends each call early.
 */
using UnityEngine;

namespace LuaFramework {
    /// <summary>
    /// Google Play billing bridge: each call goes to the billing plugin on the Android activity.
    /// On other platforms nothing reaches a plugin and setup never succeeds.
    /// </summary>
    public class GooglePlay {
        private static AndroidJavaObject m_currentActivity;

        /// <summary>
        /// Off Android this returns null before touching any Java class. On Android the first read
        /// fetches the static currentActivity field, and later reads reuse it.
        /// </summary>
        private static AndroidJavaObject Activity {
            get {
                if (Application.platform != RuntimePlatform.Android) return null;
                if (m_currentActivity == null) {
                    AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    m_currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
                }
                return m_currentActivity;
            }
        }

        /// <summary>
        /// The arguments reach the Java method in the order given, so each wrapper's parameter
        /// order must match the Java signature.
        /// </summary>
        private static void Call(string method, params object[] args) {
            AndroidJavaObject activity = Activity;
            if (activity == null) return;
            activity.Call(method, args);
        }

        public static void GoogleIabSetup() {
            Call("GoogleIabSetup");
        }

        /// <summary>
        /// This reads a Java boolean result, so it cannot use Call, which returns nothing.
        /// </summary>
        public static bool IabSetupSuccess() {
            AndroidJavaObject activity = Activity;
            if (activity == null) return false;
            return activity.Call<bool>("IabSetupSuccess");
        }

        public static void InitUseData(string userData) {
            Call("InitUseData", userData);
        }

        public static void InitProductList(string product_sku_list) {
            Call("InitProductList", product_sku_list);
        }

        public static void InitSubsList(string subs_sku_list) {
            Call("InitSubsList", subs_sku_list);
        }

        /// <summary>
        /// The five strings go across in this order; reordering them here changes which Java
        /// parameter each one fills.
        /// </summary>
        public static void GoogleIabAlert(string title, string content, string btn1, string btn2, string openUrl) {
            Call("GoogleIabAlert", title, content, btn1, btn2, openUrl);
        }

        public static void PayForProduct(string item_sku, string order_id) {
            Call("PayForProduct", item_sku, order_id);
        }

        public static void PayForSubscription(string item_sku, string order_id) {
            Call("PayForSubscription", item_sku, order_id);
        }

        public static void PaySuccessfulForItem(string sku) {
            Call("PaySuccessfulForItem", sku);
        }
    }
}
