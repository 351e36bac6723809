/*
 * Wraps the Facebook SDK for Lua. Init activates the app once the SDK is ready. Login asks for
 * read permissions, packs the access token into JSON and fetches the player's profile before it
 * answers. Each result goes back through a LuaFunction, which is called once and then disposed.
 * The public static fields hold the last login JSON and the raw profile response.
 */
using System.Collections.Generic;
using Facebook.Unity;
using LuaInterface;

namespace LuaFramework {
    /// <summary>
    /// Facebook login bridge. The Lua login callback gets 1 and the login result on success, or 2
    /// on failure, as the Play Games sign-in does.
    /// </summary>
    public class FBManager {
        public static string loginResult = string.Empty;
        public static string PlayerData = string.Empty;

        public static void Init(LuaFunction luaFun) {
            // One delegate serves both branches, so the Lua callback runs whether the SDK was
            // already initialized or finishes initializing later.
            InitDelegate onInit = delegate () {
                FB.ActivateApp();
                if (luaFun != null) {
                    luaFun.Call();
                    luaFun.Dispose();
                }
            };
            if (FB.IsInitialized) {
                onInit();
            } else {
                FB.Init(onInit);
            }
        }

        public static void Login(LuaFunction luaFun) {
            FB.LogInWithReadPermissions(new List<string> { "public_profile", "email" }, delegate (ILoginResult result) {
                // An error text, a cancel or a missing login each counts as failure, and
                // loginResult is cleared so that no earlier token is left in it.
                if (!string.IsNullOrEmpty(result.Error) || result.Cancelled || !FB.IsLoggedIn) {
                    Util.LogOnScreen("FB login fail:" + result.Error);
                    loginResult = string.Empty;
                    Finish(luaFun, 2, null);
                    return;
                }
                MyJson.JsonNode_Object login = new MyJson.JsonNode_Object();
                login.SetDictValue("userId", result.AccessToken.UserId);
                login.SetDictValue("token", result.AccessToken.TokenString);
                loginResult = login.ToString();
                // Code 1 is sent only once the profile request returns, so PlayerData is already
                // set when Lua is called.
                FB.API("/me?fields=id,name", HttpMethod.GET, delegate (IGraphResult player) {
                    PlayerData = player.RawResult;
                    Finish(luaFun, 1, loginResult);
                });
            });
        }

        /// <summary>
        /// Calls with the code alone when data is null, and with the code and data otherwise; a
        /// null callback is skipped and nothing is disposed.
        /// </summary>
        private static void Finish(LuaFunction luaFun, int code, string data) {
            if (luaFun == null) return;
            if (data == null) {
                luaFun.Call(code);
            } else {
                luaFun.Call(code, data);
            }
            luaFun.Dispose();
        }

        public static bool IsLoggedIn() {
            return FB.IsLoggedIn;
        }
    }
}
