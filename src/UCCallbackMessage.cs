/*
 * Starts the UC game SDK when the component wakes and takes the SDK's callbacks as public methods.
 * Awake fills a GameParamInfo from UCConfig and passes it, with the server id, to
 * UCGameSdk.initSDK; onInitSucc then starts LuaFramework.Main. Login success and order creation
 * are forwarded as NetworkManager events, exit success quits the application, and the other
 * callbacks only log.
 */
using UnityEngine;
using System.Collections.Generic;
using static MyJson;

/// <summary>
/// Dictionary subclass so SDK parameters can be written with a collection initializer, as in Awake.
/// </summary>
public class SDKParams : Dictionary<string, object>
{
}

public class UCCallbackMessage:MonoBehaviour{

    private void Awake()
    {

        GameParamInfo gameparam = new GameParamInfo();
        gameparam.GameId = UCConfig.gameId;
        gameparam.EnablePayHistory = UCConfig.enablePayHistory;
        gameparam.EnableUserChange = UCConfig.enableUserChange;
        // Orientation is always landscape, whatever UCConfig holds.
        gameparam.Orientation = UCOrientation.LANDSCAPE;

        UCGameSdk.initSDK(new SDKParams { { "serverId", UCConfig.serverId },
                                              { "gameParams", gameparam } });
        Debug.Log("InitUCSdk");

    }
    /**
     * 初始化成功回调
     */
    public void onInitSucc()
    {
        // Main starts only after the SDK reports a successful init; a failed init only logs, so
        // Begin is not called.
        LuaFramework.Main.Instance.Begin();
        Debug.Log("初始化成功");
    }
    /**
     * 初始化失败回调
     * 
     * @param msg
     *            返回信息
     */
    public void onInitFailed(string msg)
    {
        Debug.Log("初始化失败：" + msg);
    }
    /**
     * 用户登录成功回调
     * 
     * @param sid
     *            用户身份登录成功的标识
     */
    public void onLoginSucc(string sid)
    {
        Debug.Log("账号登录成功 sid:" + sid);
        // The sid is passed on as a JSON object {"sid": ...} under event id 10000006.
        JsonNode_Object json = new JsonNode_Object();
        json.Add("sid", new JsonNode_ValueString(sid));
         LuaFramework.NetworkManager.AddEvent(10000006, json.ToString());
    }
    /**
     * 用户登录失败回调
     * 
     * @param msg
     *            返回信息
     */
    public void onLoginFailed(string msg)
    {
        Debug.Log("账号登录失败：" + msg);
    }

    /**
     * 用户退出账号成功回调
     */
    public void onLogoutSucc()
    {

        Debug.Log("账号退出成功");
    }
    /**
     * 退出账号失败回调
     * 
     * @param msg
     *            返回信息
     */
    public void onLogoutFailed(string msg)
    {
        Debug.Log("账号退出失败：" + msg);
    }

    /**
     * 退出游戏回调执行方法
     * 
     * 不要忽略任何状态码，以免遗漏更多的联运渠道
     */
    public void onExitSucc()
    {
        Debug.Log("退出游戏成功");
        // A successful exit callback quits the application; a cancelled exit only logs.
        Application.Quit();
    }

    public void onExitCanceled(string msg)
    {
        Debug.Log("退出游戏失败：" + msg);
    }
    /**
     * 
     * @param orderInfo
     *            当通知U8SDK可以进行支付的时候执行方法
     * **/
    public void onCreateOrderSucc(string orderInfo)
    {

        // The order info is only logged; listeners get a JSON object whose event field repeats the
        // id 20000003.
        JsonNode_Object json = new JsonNode_Object();
        json.Add("event", new JsonNode_ValueNumber(20000003));
        LuaFramework.NetworkManager.AddEvent(20000003, json.ToString());
        Debug.Log("onCreateOrderSucc:" + orderInfo);
    }

    /**
     * 当支付界面退出的时候执行方法
     * 
     * 用户订单号
     * */
    public void onPayUserExit(string orderInfo)
    {
        Debug.Log("用户取消支付：订单号=" + orderInfo);
    }

    public void onExecuteSucc(string msg)
    {
        Debug.Log("指令执行成功：" + msg);
    }

    public void onExecuteFailed(string msg)
    {
        Debug.Log("指令执行失败：" + msg);
    }

    public void onShowPageResult(string msg)
    {
        Debug.Log("打开指定页面回调：" + msg);
    }


}
