/*
 * Bridges to methods on the current Unity Android activity for login, payment, order queries and
 * role reporting. A signed payment takes two steps. CreatePayReq builds a request object through
 * the activity, stores it in payDict under its sign string and returns that string. DoPayReq later
 * looks the request up by that string, attaches a signature and sends it. Order queries follow the
 * same pattern with CreateOrderReq, orderDict and DoOrderReq, and each method fetches the activity
 * anew through the UnityPlayer class.
 */
namespace LuaFramework
{
	using UnityEngine;
	using LuaInterface;
	using System.Collections.Generic;

	/// <summary>
	/// 华为管理器
	/// </summary>
	public class HuaweiManager 
	{
		/// <summary>
		/// 支付字典
		/// </summary>
		private static Dictionary<string,AndroidJavaObject> payDict;
		/// <summary>
		/// 查询订单请求
		/// </summary>
		private static Dictionary<string,AndroidJavaObject> orderDict;

		/// <summary>
		/// 获取当前Activity
		/// </summary>
		/// <returns>当前Activity</returns>
		public static AndroidJavaObject GetActivity()
		{			
			// The using block disposes only the class wrapper; the returned activity object stays
			// with the caller.
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				return jc.GetStatic<AndroidJavaObject>("currentActivity");
			}
		}

		/// <summary>
		/// 华为登陆
		/// </summary>
		public static void Login()
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity");

			activity.Call("login");
		}

		/// <summary>
		/// 华为支付（直接永久支付）
		/// </summary>
		/// <param name="amount">充值金额(1位小数)</param>
		/// <param name="productName">产品名称</param>
		/// <param name="productDesc">产品描述</param>
		public static void Pay(float amount, string productName, string productDesc)
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
			
			// 调用华为支付
			activity.Call ("pay2",amount,productName,productDesc);
			
		}
		
		/// <summary>
		/// Pays the with signed  for own server方式进行调用.添加带自己服务器回传的方法
		/// </summary>
		/// <param name="amount">Amount.单位为元</param>
		/// <param name="productName">Product name.</param>
		/// <param name="productDesc">Product desc.</param>
		public static string CreatePayReq(float amount, string productName, string productDesc,string extReserved)
		{
			// Created lazily here, so DoPayReq cannot run before the first CreatePayReq call,
			// because payDict would still be null.
			if(payDict == null)
			{
				payDict = new Dictionary<string, AndroidJavaObject>();
			}
			
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
			
			AndroidJavaObject payInfo = activity.Call<AndroidJavaObject>("createPayReq", amount, productName, productDesc);/*创建支付请求*/
			string signStr = activity.Call<string>("GetStringForSign", payInfo);
			string signKey = activity.Call<string>("rsaSign",payInfo);
			// extReserved is set after signStr was computed, so the returned string cannot reflect
			// this value.
			payInfo.Set("extReserved", extReserved);
			Debug.Log(signStr + "_" + signKey);
			Debug.Log("extReserved:"+extReserved);
			// Dictionary.Add throws if the same sign string is already stored, and entries are
			// never removed here, so each stored request stays for the lifetime of the static
			// dictionary.
			payDict.Add(signStr,payInfo);
			return signStr;
		}
		
		public static string CreateOrderReq(string reqId)
		{
			if(orderDict == null)
			{
				orderDict = new Dictionary<string, AndroidJavaObject>();
			}
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
			
			AndroidJavaObject orderInfo = activity.Call<AndroidJavaObject>("CreateOrderRequest", reqId);/*创建查询请求*/
			string signStr = activity.Call<string>("GetStringForSign", orderInfo);
			// The same duplicate-key rule as in CreatePayReq applies; orderDict must exist before
			// DoOrderReq runs.
			orderDict.Add(signStr,orderInfo);
			Debug.Log("signStr:" + signStr);
			return signStr;
		}
		
		public static string CheckPay()
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
			
			// Whatever string the activity's checkPay returns is logged and passed through
			// unchanged.
			string reqIds = activity.Call<string>("checkPay");/*检查支付状态*///返回订单列表
			
			Debug.Log("reqIds:" + reqIds);
			return reqIds;
		}
		
		public static void DoPayReq(string signStr, string signKey)
		{
			// An unknown signStr is ignored silently, with no call made to the activity.
			if(payDict.ContainsKey(signStr))
			{
				AndroidJavaObject payInfo = payDict[signStr];
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
				
				// A null or empty signKey takes the signature from the activity's rsaSign;
				// otherwise the caller's key is stored as sign.
				if(string.IsNullOrEmpty(signKey))
				{//如果签名为空，使用sdk内置方案,应用开发者建议不要将签名私钥放在客户端
					string rsasign = activity.Call<string>("rsaSign", payInfo);
					Debug.Log("rsaSign:" + rsasign);
					payInfo.Set("sign", rsasign);
				}
				else
				{//开发者提供密钥
					payInfo.Set("sign", signKey);
				}
				
				activity.Call("pay",payInfo);/*调用华为SDK方法*/				
			}
		}
		
		public static void DoOrderReq(string signStr, string signKey)
		{
			// Unlike DoPayReq, signKey is set exactly as given, even when it is null or empty.
			if(orderDict.ContainsKey(signStr))
			{
				AndroidJavaObject orderInfo = orderDict[signStr];
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
				
				//开发者提供密钥
				orderInfo.Set("sign", signKey);
				
				activity.Call("getPayDetail",orderInfo);/*调用华为SDK方法*/				
			}
		}

		/// <summary>
		/// 华为上报角色信息
		/// </summary>
		public static void ReportRoleInfo(string server_id,string role_level,string role_name,string sociaty_name){
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
			// The activity receives role_name before role_level, the reverse of this method's
			// parameter order.
			activity.Call("savePlayerInfo", server_id, role_name, role_level, sociaty_name);
		}
	}
}
