// Stand-in for the Facebook SDK (namespace Facebook.Unity): there is no Facebook here. Init
// succeeds; a login answers "not logged in" unless a test sets TestAccount; the Graph API answers
// the test account's profile only.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }
    public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
    public interface IGraphResult : IResult { }

    public class AccessToken
    {
        public string UserId { get; internal set; }
        public string TokenString { get; internal set; }
    }

    public enum HttpMethod { GET, POST, DELETE }

    class Result : ILoginResult, IGraphResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
        public AccessToken AccessToken { get; set; }
    }

    public static class FB
    {
        /// <summary>The Facebook account on the device, set by a test; null means none (not an SDK API).</summary>
        public static string TestAccount;
        static AccessToken token;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return token != null; } }

        public static void Init(InitDelegate onInitComplete)
        {
            SdkCalls.Log("FB.Init");
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() { SdkCalls.Log("FB.ActivateApp"); }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            SdkCalls.Log("FB.LogInWithReadPermissions " + string.Join(",", permissions));
            if (!IsInitialized || string.IsNullOrEmpty(TestAccount))
            {
                // Cancelled is never set here, while the SDK reports it when the user backs out of
                // the login dialog.
                callback(new Result { Error = IsInitialized ? "User is not logged in" : "FB not initialized", RawResult = string.Empty });
                return;
            }
            // The user id is "fb" plus the unsigned hash of TestAccount, and the token is a fresh
            // random GUID, not ids or tokens Facebook issues.
            token = new AccessToken { UserId = "fb" + (uint)TestAccount.GetHashCode(), TokenString = Guid.NewGuid().ToString("N") };
            callback(new Result { AccessToken = token, RawResult = "{\"user_id\":\"" + token.UserId + "\"}" });
        }

        public static void LogOut() { token = null; }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            SdkCalls.Log("FB.API " + query);
            if (token == null) { callback(new Result { Error = "not logged in", RawResult = string.Empty }); return; }
            callback(new Result { RawResult = "{\"id\":\"" + token.UserId + "\",\"name\":\"" + TestAccount + "\"}" });
        }
    }
}
