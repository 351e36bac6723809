/*
 * Bridges Unity to Java-side OneStore billing methods on the current Android activity.
 * InitOneStore must run first: it caches the activity in a static field, and BuyProduct returns
 * without buying while that field is null. InitOneStore and BuyProduct act only when
 * AppConst.socketType is 1011; PaySuccessfulForOnestore has no such check. Each call goes through
 * AndroidJavaObject.Call by method name, so the Java activity must define those methods.
 */
using System;
using UnityEngine;

#pragma warning disable 1591

public class Onestore
{
    private static AndroidJavaClass unityClass;
    private static AndroidJavaObject m_currentActivity;
    private static string UNITY_CLASS = "com.unity3d.player.UnityPlayer";

    /// <summary>
    /// Creates the UnityPlayer class handle on first use and reuses it for later lookups.
    /// </summary>
    private static AndroidJavaClass getUnityClass()
    {
        if (unityClass == null)
        {
            unityClass = new AndroidJavaClass(UNITY_CLASS);
        }
        return unityClass;

    }

    /// <summary>
    /// 初始化OneStoreAPI服务
    /// </summary>
	public static void InitOneStore()
	{
        if (LuaFramework.AppConst.socketType != 1011)
        {
            return;
        }
        UnityEngine.Debug.Log("OneStoreABPSetup1");

        m_currentActivity = getUnityClass().GetStatic<AndroidJavaObject>("currentActivity");
        if (m_currentActivity == null)
        {
            Debug.Log("无法获得到JAVA对象");
            return;
        }
        m_currentActivity.Call("InitOneStoreAPI");
        UnityEngine.Debug.Log("OneStoreABPSetup2");
        LuaFramework.Util.LogOnScreen("OneStoreABP 启动");
    }

    /// <summary>
    /// 付款接口
    /// </summary>
    /// <param name="item_sku">商品对应ID 使用 经自动开发后台上传商品中的ID</param>
    /// <param name="developerPayload"> 我自己定义的一条信息， 什么都可以只要你能分清楚是针对哪个玩家的东西。可以用来标记购买玩家的ProductId（玩家） 后面作为验证时的使用</param>
	public static void BuyProduct(string inapp, string item_sku,string developerPayload)
	{
        if (LuaFramework.AppConst.socketType != 1011)
        {
            return;
        }
        UnityEngine.Debug.Log("BuyProductInApp: item_sku = " + item_sku + " developerPayload = " + developerPayload);

        if (m_currentActivity == null)
        {
            Debug.Log("无法获得到JAVA对象");
            return;
        }

        // Any value other than exactly "inapp" (case-sensitive) selects the auto purchase path; a
        // null value throws here.
        if (inapp.Equals("inapp"))
        {
            m_currentActivity.Call("buyProductInApp", item_sku, developerPayload);
        }
        else
        {
            m_currentActivity.Call("buyProductAuto", item_sku, developerPayload);
        }
        LuaFramework.Util.LogOnScreen("buyProductInApp 启动");
    }

	public static void PaySuccessfulForOnestore (string cp_order_id) 
	{
		// The Java call is skipped when InitOneStore never obtained the activity, but the screen
		// log below still runs.
		if (m_currentActivity != null) 
		{
			m_currentActivity.Call ("paySuccessful", cp_order_id);
		}
		LuaFramework.Util.LogOnScreen ("do paySuccessful");
	}

}

#pragma warning restore 1591
