using System.Collections.Generic;
using Facebook.Unity;
using GooglePlayGames;
using Heyzap;
using LuaFramework;
using UnityEngine;
using Xunit;

namespace ZWorld.Tests
{
    /// <summary>Store, sign-in, analytics and channel bridges on the SDK stand-ins.</summary>
    public class SdkTests
    {
        /// <summary>
        /// Every recorded Android call starts with this prefix, followed by the method name and its
        /// arguments joined by ", " in brackets.
        /// </summary>
        const string Activity = "com.unity3d.player.UnityPlayer.currentActivity.";
        /// <summary>
        /// Looks up a global Lua function by name so it can be handed to the bridges as a callback.
        /// </summary>
        static LuaInterface.LuaFunction F(string name) { return World.Lua.GetFunction(name); }

        static void Setup(RuntimePlatform platform)
        {
            World.Boot();
            Application.platform = platform;
            // Cb stores each call's arguments joined by commas, so a callback with no arguments
            // adds an empty string to Calls.
            World.Lua.DoString("Calls = {} function Cb(...) Calls[#Calls + 1] = table.concat({...}, ',') end");
            // Clearing both test accounts and logging out makes every sign-in fail until a test
            // sets an account.
            PlayGamesPlatform.TestAccount = null;
            FB.TestAccount = null;
            FB.LogOut();
        }

        /// <summary>
        /// Joins the recorded callbacks with " | ", so an empty first entry shows up as a leading "
        /// | ".
        /// </summary>
        static string Log() { return World.Do<string>("return table.concat(Calls, ' | ')"); }

        [Fact]
        public void PlayGamesBillingAndFacebookOnAPhone()
        {
            Setup(RuntimePlatform.Android);
            SDKManager.PlayGamesInit(F("Cb"));
            SDKManager.SignInPlayGames(F("Cb"));
            PlayGamesPlatform.TestAccount = "hero";
            SDKManager.SignInPlayGames(F("Cb"));
            string player = SDKManager.GPPlayerData();
            // Three callbacks are expected: PlayGamesInit with no arguments gives "", the sign-in
            // without an account gives "2", and the sign-in as "hero" gives "1," followed by the
            // same JSON that GPPlayerData returns.
            Assert.Equal(" | 2 | 1," + player, Log());
            var json = MyJson.Parse(player);
            Assert.Equal("hero", json.Get("userName").AsString());
            Assert.False(string.IsNullOrEmpty(json.Get("idToken").AsString()));
            Assert.True(SDKManager.GoogleIsLoggedIn());
            SDKManager.GoogleSignOut();
            Assert.False(SDKManager.GoogleIsLoggedIn());

            // Billing setup is not reported as done here, yet the product-list and payment calls
            // below still reach the activity on Android.
            Assert.False(SDKManager.IabSetupSuccess());
            SDKManager.InitProductList("gem_1,gem_2");
            SDKManager.PayForProduct("gem_1", "order-9");
            SDKManager.PaySuccessfulForItem("gem_1");
            // InitProductList passes the whole comma list as one argument, while PayForProduct
            // passes the product and the order as two.
            Assert.Contains(Activity + "InitProductList(gem_1,gem_2)", AndroidJavaObject.Calls);
            Assert.Contains(Activity + "PayForProduct(gem_1, order-9)", AndroidJavaObject.Calls);

            // Only the Lua log is cleared here; AndroidJavaObject.Calls keeps its earlier entries.
            World.Lua.DoString("Calls = {}");
            SDKManager.FBInit(F("Cb"));
            SDKManager.SignInFB(F("Cb"));
            Assert.False(SDKManager.FBIsLoggedIn());
            FB.TestAccount = "hero";
            SDKManager.SignInFB(F("Cb"));
            Assert.True(SDKManager.FBIsLoggedIn());
            // Facebook follows the same pattern as Play Games: "" from init, "2" for the failed
            // sign-in, then "1," plus the login result.
            Assert.Equal(" | 2 | 1," + SDKManager.GetFBLoginResult(), Log());
            Assert.Equal(SDKManager.GetFBLoginResult(), SDKManager.FBLoginData());
            Assert.Contains("\"name\":\"hero\"", SDKManager.FBPlayerData());
        }

        /// <summary>Off a phone nothing reaches a plugin, except Facebook for type 1100; OneStore only for 1011.</summary>
        [Fact]
        public void PlatformAndChannelGates()
        {
            // Off a phone with the default socketType, none of the calls below may reach a plugin
            // or call back into Lua.
            Setup(RuntimePlatform.LinuxPlayer);
            World.Mgr<SDKManager>().InitSDK();
            SDKManager.TapDB_setLevel(2);
            SDKManager.PlayGamesInit(F("Cb"));
            SDKManager.PayForProduct("gem_1", "order-1");
            SDKManager.FBInit(F("Cb"));
            Assert.Empty(AndroidJavaObject.Calls);
            Assert.Empty(SdkCalls.Calls);
            Assert.Equal(0, World.Do<int>("return #Calls"));
            // Type 1100 lets FBInit call back even on a desktop platform, which gives exactly one
            // Lua call.
            AppConst.socketType = 1100;
            SDKManager.FBInit(F("Cb"));
            Assert.Equal(1, World.Do<int>("return #Calls"));

            // Being on Android is not enough for OneStore; its calls only reach the activity once
            // socketType is 1011.
            Application.platform = RuntimePlatform.Android;
            SDKManager.InitOneStore();
            SDKManager.BuyProduct("inapp", "gem_1", "p");
            Assert.Empty(AndroidJavaObject.Calls);
            AppConst.socketType = 1011;
            SDKManager.InitOneStore();
            SDKManager.BuyProduct("inapp", "gem_1", "p");
            Assert.Contains(Activity + "InitOneStoreAPI()", AndroidJavaObject.Calls);
            Assert.Contains(Activity + "buyProductInApp(gem_1, p)", AndroidJavaObject.Calls);
        }

        [Fact]
        public void AnalyticsAdsAndChannelBridges()
        {
            Setup(RuntimePlatform.Android);
            // The first manager is created and used while socketType is not 4, and nothing is
            // recorded.
            var flyer = new GameObject("flyer").AddComponent<AppsFlyerManager>();
            flyer.TrackEvent("level_up", "{\"level\": \"3\"}");
            Assert.Empty(SdkCalls.Calls);
            AppConst.socketType = 4;
            // A second manager is created after switching to type 4, and both of its events are
            // recorded.
            flyer = new GameObject("flyer").AddComponent<AppsFlyerManager>();
            flyer.TrackEvent("level_up", "{\"level\": \"3\"}");
            flyer.TrackEvent("login");
            // The JSON parameters arrive as a key=value map, and an event sent without parameters
            // arrives as {}.
            Assert.Contains("AppsFlyer.trackRichEvent level_up {level=3}", SdkCalls.Calls);
            Assert.Contains("AppsFlyer.trackRichEvent login {}", SdkCalls.Calls);

            AppConst.socketType = 1;
            // Resetting isInited lets Init start the SDK; the second Init call must not start it
            // again.
            HeyzapAdsManager.isInited = false;
            HeyzapAdsManager.Init();
            HeyzapAdsManager.Init();
            Assert.Single(SdkCalls.Calls.FindAll(c => c.StartsWith("Heyzap.Start")));
            Assert.False(HeyzapAdsManager.IsAvailable());
            HeyzapAdsManager.luaFun = F("Cb");
            HeyzapAds.SendNetworkCallback("unityads", "incentivized_result_complete");
            HeyzapAds.SendNetworkCallback("unityads", "show");
            HeyzapAds.SendNetworkCallback("facebook", "logging_impression");
            // Only two of the three network callbacks sent above are expected to reach the Lua
            // function.
            Assert.Equal(2, World.Do<int>("return #Calls"));

            AndroidJavaObject.Answers["GetStringForSign"] = "sign-1";
            Assert.Equal("sign-1", HuaweiManager.CreatePayReq(6, "gems", "60 gems", "ext"));
            // DoPayReq is called once with a sign that CreatePayReq did not return and once with
            // the one it did, and only one pay call is expected from the two.
            HuaweiManager.DoPayReq("unknown", "");
            HuaweiManager.DoPayReq("sign-1", "");
            Assert.Contains(Activity + "rsaSign(com.unity3d.player.UnityPlayer.currentActivity.createPayReq)", AndroidJavaObject.Calls);
            Assert.Single(AndroidJavaObject.Calls.FindAll(c => c.StartsWith(Activity + "pay(")));
            VivoManager.ReportRoleInfo("r1", "12", "Ann", "s1", "North");
            Assert.Contains(Activity + "reportRoleInfo(r1, 12, Ann, s1, North)", AndroidJavaObject.Calls);
            AndroidHelp.DownLoadApk("/sdcard/z.apk");
            Assert.Contains(Activity + "ShowDownDialog(tips, The installation package has been updated, please update it, /sdcard/z.apk, Zombies.apk)", AndroidJavaObject.Calls);

            // Meta-data reads go through getInt and getString, so these answers decide what
            // AppConst reads.
            AndroidJavaObject.Answers["getInt"] = 1;
            AndroidJavaObject.Answers["getString"] = "http://127.0.0.1:18080";
            Assert.Equal(1, AppConst.GetMetaValueInt("showfps"));
            Assert.Equal("http://127.0.0.1:18080", AppConst.GetMetaValueString("address"));
        }

        /// <summary>The UC channel: init success starts Main's checks; login and order callbacks reach Lua as events.</summary>
        [Fact]
        public void UcChannelCallbacks()
        {
            // World.Fresh and StartMain run the full start, unlike the Boot used by the other
            // tests.
            World.Fresh();
            Application.platform = RuntimePlatform.Android;
            // An answer can be a function of the call's arguments; here "apptype" reads as 10 and
            // every other int key reads as 0.
            AndroidJavaObject.Answers["getInt"] = (System.Func<object[], object>)(a => (string)a[0] == "apptype" ? 10 : 0);
            var meta = new Dictionary<string, string> { ["web"] = World.Cdn, ["address"] = "http://127.0.0.1:18080", ["platform"] = "uc" };
            // String meta-data comes from the dictionary above, and any missing key reads as an
            // empty string.
            AndroidJavaObject.Answers["getString"] = (System.Func<object[], object>)(a => meta.TryGetValue((string)a[0], out var v) ? v : string.Empty);
            World.StartMain();
            // Waits until the start has queried the server status, which shows that Main's checks
            // ran after UC init succeeded.
            Assert.True(StandIn.RunUntil(() => World.Server.Status.Count > 0 && StandIn.Logs.Exists(l => l.Contains("/api/v1/server/status/"))));
            Assert.Contains("UCGameSdk.initSDK", SdkCalls.Calls);
            Assert.True(StandIn.RunUntil(() => AppConst.LuaOK, 20));

            // Replaces Network.OnSocket so that each event is recorded as its code followed by its
            // JSON.
            World.Lua.DoString("Codes = {} Network.OnSocket = function(code, json) Codes[#Codes + 1] = code .. ' ' .. json end");
            GameObject uc = GameObject.Find("UCCallbackMessage");
            uc.SendMessage("onLoginSucc", "sid-42");
            uc.SendMessage("onCreateOrderSucc", "order");
            StandIn.RunFrames(2);
            // Login success reaches Lua as code 10000006 carrying the sid, and order creation
            // reaches it as 20000003 carrying only the event code.
            Assert.Equal("10000006 {\"sid\":\"sid-42\"} | 20000003 {\"event\":20000003}", World.Do<string>("return table.concat(Codes, ' | ')"));
        }
    }
}
