// Stand-ins for the store, sign-in, ads, analytics and channel SDKs the game links (Google Play
// Games, Facebook, Heyzap, AppsFlyer, TapDB, the UC channel SDK). None of these services is here:
// sign-in answers "not signed in" unless a test sets an account, ads are never available, analytics
// calls are only logged (and kept in Calls), and the UC SDK answers a successful init.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>What the SDK stand-ins were asked, in order (not an SDK API).</summary>
public static class SdkCalls
{
    public static readonly List<string> Calls = new List<string>();
    internal static void Log(string call)
    {
        lock (Calls) Calls.Add(call);
        Debug.Log("SDK " + call);
    }
}

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        internal bool email, idToken;
        public class Builder
        {
            PlayGamesClientConfiguration config;
            /// <summary>
            /// The forceRefresh flag is ignored and nothing is recorded, so no server auth code is
            /// ever produced, unlike the SDK.
            /// </summary>
            public Builder RequestServerAuthCode(bool forceRefresh) { return this; }
            public Builder RequestEmail() { config.email = true; return this; }
            public Builder RequestIdToken() { config.idToken = true; return this; }
            public PlayGamesClientConfiguration Build() { return config; }
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;
    using UnityEngine.SocialPlatforms;

    public class PlayGamesLocalUser : ILocalUser
    {
        internal string account, token;
        internal bool signedIn;
        public string userName { get { return signedIn ? account : string.Empty; } }
        /// <summary>
        /// The id is "g" plus the unsigned hash of the account name, and Email below is made up
        /// from that name; neither is a value Google returns.
        /// </summary>
        public string id { get { return signedIn ? "g" + (uint)account.GetHashCode() : string.Empty; } }
        public bool authenticated { get { return signedIn; } }
        public string Email { get { return signedIn ? account + "@example.com" : string.Empty; } }
        public string GetIdToken() { return signedIn ? token : string.Empty; }
    }

    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;
        PlayGamesClientConfiguration config;
        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

        /// <summary>The Google account on the device, set by a test; null means none (not an SDK API).</summary>
        public static string TestAccount;

        public static bool DebugLogEnabled { get; set; }
        public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { Instance.config = configuration; }
        public static PlayGamesPlatform Activate() { Social.Active = Instance; return Instance; }
        public ILocalUser localUser { get { return user; } }
        public void SignOut() { user.signedIn = false; SdkCalls.Log("PlayGames.SignOut"); }

        public void Authenticate(Action<bool, string> callback, bool silent)
        {
            SdkCalls.Log("PlayGames.Authenticate");
            // The silent flag is ignored, so no sign-in UI is ever shown, and success depends on
            // TestAccount alone.
            if (string.IsNullOrEmpty(TestAccount)) { callback(false, "No account signed in on this device"); return; }
            user.signedIn = true;
            user.account = TestAccount;
            // The id token is Base64 of the account and a new GUID, not a signed JWT as Google
            // issues. It is empty unless RequestIdToken was set in the configuration given to
            // InitializeInstance.
            user.token = config.idToken ? Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(TestAccount + ":" + Guid.NewGuid())) : string.Empty;
            callback(true, "Authenticated");
        }
    }
}

namespace Heyzap
{
    public class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;
        public delegate void NetworkCallbackListener(string network, string callback);
        static NetworkCallbackListener listener;
        public static void Start(string publisher_id, int options) { SdkCalls.Log("Heyzap.Start " + publisher_id); }
        public static void SetNetworkCallbackListener(NetworkCallbackListener l) { listener = l; }
        public static void ShowMediationTestSuite() { SdkCalls.Log("Heyzap.ShowMediationTestSuite"); }
        /// <summary>Delivers an ad network's callback as the SDK would (not an SDK API).</summary>
        public static void SendNetworkCallback(string network, string callback) { listener?.Invoke(network, callback); }
    }

    public class HZIncentivizedAd
    {
        public static void Show() { SdkCalls.Log("Heyzap.Show"); }
        public static void Fetch() { SdkCalls.Log("Heyzap.Fetch"); }
        public static bool IsAvailable() { return false; }
    }
}

public class AppsFlyer
{
    public static void setIsDebug(bool shouldEnable) { SdkCalls.Log("AppsFlyer.setIsDebug " + shouldEnable); }
    public static void init(string devKey) { SdkCalls.Log("AppsFlyer.init"); }
    public static void setAppID(string appleAppId) { SdkCalls.Log("AppsFlyer.setAppID"); }
    public static void loadConversionData(string callbackObject) { SdkCalls.Log("AppsFlyer.loadConversionData " + callbackObject); }
    public static void enableUninstallTracking(string senderId) { SdkCalls.Log("AppsFlyer.enableUninstallTracking"); }
    /// <summary>
    /// Answers an empty string, where the SDK gives the device's AppsFlyer id.
    /// </summary>
    public static string getAppsFlyerId() { return string.Empty; }
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        var parts = new List<string>();
        foreach (var kv in eventValues) parts.Add(kv.Key + "=" + kv.Value);
        SdkCalls.Log("AppsFlyer.trackRichEvent " + eventName + " {" + string.Join(",", parts) + "}");
    }
}

public class AppsFlyerTrackerCallbacks : MonoBehaviour { }

public enum TGTUserType { TGTTypeAnonymous = 0, TGTTypeRegistered = 1 }
public enum TGTUserSex { TGTSexMale = 0, TGTSexFemale = 1, TGTSexUnknown = 2 }

public class TapDB
{
    public static void onStart(string appId, string channel, string version, bool requestPermission) { SdkCalls.Log("TapDB.onStart " + appId + " " + channel + " " + version); }
    public static void setUser(string userId, TGTUserType userType, TGTUserSex userSex, int userAge, string userName) { SdkCalls.Log("TapDB.setUser " + userId + " " + userType + " " + userSex + " " + userAge + " " + userName); }
    public static void setLevel(int level) { SdkCalls.Log("TapDB.setLevel " + level); }
    public static void setServer(string server) { SdkCalls.Log("TapDB.setServer " + server); }
    public static void onChargeRequest(string orderId, string product, int amount, string currencyType, int virtualCurrencyAmount, string payment) { SdkCalls.Log("TapDB.onChargeRequest " + orderId + " " + product + " " + amount + " " + currencyType + " " + virtualCurrencyAmount + " " + payment); }
    public static void onChargeSuccess(string orderId) { SdkCalls.Log("TapDB.onChargeSuccess " + orderId); }
    public static void onChargeFail(string orderId, string reason) { SdkCalls.Log("TapDB.onChargeFail " + orderId + " " + reason); }
    public static void onChargeOnlySuccess(string orderId, string product, int amount, string currencyType, int virtualCurrencyAmount, string payment) { SdkCalls.Log("TapDB.onChargeOnlySuccess " + orderId + " " + product + " " + amount); }
    public static void onResume() { SdkCalls.Log("TapDB.onResume"); }
    public static void onStop() { SdkCalls.Log("TapDB.onStop"); }
}

public enum UCOrientation { PORTRAIT = 0, LANDSCAPE = 1 }

public class UCConfig
{
    public static int gameId = 0;
    public static bool enablePayHistory = true;
    public static bool enableUserChange = true;
    public static int serverId = 0;
}

public class GameParamInfo
{
    public int GameId { get; set; }
    public bool EnablePayHistory { get; set; }
    public bool EnableUserChange { get; set; }
    public UCOrientation Orientation { get; set; }
}

public class UCGameSdk
{
    /// <summary>Answers onInitSucc to the UCCallbackMessage object on the next frame, as the SDK calls back by object name.</summary>
    public static void initSDK(Dictionary<string, object> sdkParams)
    {
        SdkCalls.Log("UCGameSdk.initSDK");
        Action answer = null;
        answer = () =>
        {
            StandIn.FrameUpdate -= answer;
            GameObject target = GameObject.Find("UCCallbackMessage");
            if (target != null) target.SendMessage("onInitSucc", null);
        };
        StandIn.FrameUpdate += answer;
    }
}
