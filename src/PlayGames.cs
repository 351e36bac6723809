/*
 * Wraps Google Play Games sign-in for Lua scripts. PlayGamesInit builds a configuration that
 * requests email and an ID token, activates the platform, and calls the given Lua function once.
 * PlayGamesSignIn stores a Lua callback and starts authentication. SignInCallback sends the result
 * either to SignInSuccess, which packs the player fields into a JSON string and calls back with 1,
 * or to SignInError, which calls back with 2. Once a non-empty ID token has been received, later
 * authentication results are ignored until PlayGamesSignOut clears that flag.
 */
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames;
using UnityEngine;
using LuaInterface;
using UnityEngine.SocialPlatforms;
using LuaFramework;

public class PlayGames
{
    private static PlayGamesClientConfiguration config;

    public static string playerData;

    /// <summary>
    /// Set only when a non-empty ID token arrives; while true, SignInCallback returns without
    /// calling anything.
    /// </summary>
    private static bool getIdTokenSuccess;

    private static LuaFunction loginCallBack = null;

    public static void PlayGamesInit(LuaFunction luaFun) {
        try
        {
            config = new PlayGamesClientConfiguration.Builder().RequestServerAuthCode(false).RequestEmail().RequestIdToken().Build();
            PlayGamesPlatform.DebugLogEnabled = true;
            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.Activate();

            if (luaFun != null) {
                luaFun.Call();
                luaFun.Dispose();
                luaFun = null;
            }
        }
        catch (Exception ex)
        {
            Util.LogOnScreen("GooglePlayGames 初始化配置错误!");
        }
    }

    public static void PlayGamesSignOut() {
        PlayGamesPlatform.Instance.SignOut();//登出
        getIdTokenSuccess = false;
    }

    public static void PlayGamesSignIn(LuaFunction luaFun) {
        loginCallBack = luaFun;
        PlayGamesPlatform.Instance.Authenticate(SignInCallback, false);
        Util.LogOnScreen("开始登陆:" + PlayGamesPlatform.Instance.localUser.authenticated);
    }

    public static void SignInCallback(bool success, string msg) {
        if (getIdTokenSuccess)
        {
            return;
        }

        if (success)
        {
            Util.LogOnScreen("登录成功:" + msg);
            SignInSuccess();
        }
        else
        {
            Util.LogOnScreen("登录失败:" + msg);
            SignInError();
        }
    }

    private static void SignInSuccess() {
        string userName = UnityEngine.Social.localUser.userName;
        // The cast depends on Activate in PlayGamesInit having made the Play Games platform the
        // active Social implementation.
        string email = ((PlayGamesLocalUser)UnityEngine.Social.localUser).Email;
        string playerId = UnityEngine.Social.localUser.id;
        string idToken = ((PlayGamesLocalUser)UnityEngine.Social.localUser).GetIdToken();
        if (!string.IsNullOrEmpty(idToken))
        {
            getIdTokenSuccess = true;
        }

        MyJson.IJsonNode playerNode = new MyJson.JsonNode_Object();
        playerNode.SetDictValue("playerId", playerId);
        playerNode.SetDictValue("email", email);
        playerNode.SetDictValue("idToken", idToken);
        playerNode.SetDictValue("userName", userName);
        playerData = playerNode.ToString();
        
        // The callback is disposed and cleared after one call, so a repeated result cannot reach a
        // released Lua function.
        if (loginCallBack != null && !string.IsNullOrEmpty(playerData))
        {
            loginCallBack.Call(1, playerData);
            loginCallBack.Dispose();
            loginCallBack = null;
        }
    }

    private static void SignInError() {
        // With no pending callback, such as after one was already used, a failure is dropped
        // without notice.
        if (loginCallBack == null)
        {
            return;
        }
        loginCallBack.Call(2);
        loginCallBack.Dispose();
        loginCallBack = null;
    }

    public static bool IsLoggedIn() {
        return PlayGamesPlatform.Instance.localUser.authenticated;
    }
	
}
