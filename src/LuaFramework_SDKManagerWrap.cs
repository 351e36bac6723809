/// <summary>
/// Exposes the LuaFramework.SDKManager type to Lua scripts. Register opens a class table for
/// SDKManager with Manager as its base, binds each Lua-visible name to one of the static callbacks
/// below, and closes the table. When Lua calls one of those names, the callback checks the exact
/// argument count and types by stack position, forwards the values to SDKManager, pushes any
/// result, and returns how many values it pushed. Any exception raised on the way is turned into a
/// Lua error by toluaL_exception instead of escaping into native code. Register has to run on the
/// LuaState before scripts can reach these names.
/// </summary>
public class LuaFramework_SDKManagerWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		// Passing typeof(Manager) as the base type lets Lua look up members that are not bound
		// here on the Manager class.
		L.BeginClass(typeof(LuaFramework.SDKManager), typeof(Manager), null);
		// InitSDK is the only instance method bound here, so it is called with colon syntax on an
		// object. Every other name maps to a static SDKManager member and is called with dot
		// syntax.
		L.RegFunction("InitSDK", InitSDK);
		L.RegFunction("TapDB_start", TapDB_start);
		L.RegFunction("TapDB_setUser", TapDB_setUser);
		L.RegFunction("TapDB_setLevel", TapDB_setLevel);
		L.RegFunction("TapDB_setServer", TapDB_setServer);
		L.RegFunction("TapDB_onChargeRequest", TapDB_onChargeRequest);
		L.RegFunction("TapDB_onChargeSuccess", TapDB_onChargeSuccess);
		L.RegFunction("TapDB_onChargeFail", TapDB_onChargeFail);
		L.RegFunction("TapDB_onChargeOnlySuccess", TapDB_onChargeOnlySuccess);
		L.RegFunction("PlayGamesInit", PlayGamesInit);
		L.RegFunction("SignInPlayGames", SignInPlayGames);
		L.RegFunction("GPPlayerData", GPPlayerData);
		L.RegFunction("GoogleSignOut", GoogleSignOut);
		L.RegFunction("GoogleIsLoggedIn", GoogleIsLoggedIn);
		L.RegFunction("IabSetupSuccess", IabSetupSuccess);
		L.RegFunction("InitUseData", InitUseData);
		L.RegFunction("InitProductList", InitProductList);
		L.RegFunction("InitSubsList", InitSubsList);
		L.RegFunction("GoogleIabAlert", GoogleIabAlert);
		L.RegFunction("PayForProduct", PayForProduct);
		L.RegFunction("PayForSubscription", PayForSubscription);
		L.RegFunction("PaySuccessfulForItem", PaySuccessfulForItem);
		L.RegFunction("FBInit", FBInit);
		L.RegFunction("SignInFB", SignInFB);
		L.RegFunction("GetFBLoginResult", GetFBLoginResult);
		L.RegFunction("FBIsLoggedIn", FBIsLoggedIn);
		L.RegFunction("FBLoginData", FBLoginData);
		L.RegFunction("FBPlayerData", FBPlayerData);
		L.RegFunction("mhtLogin", mhtLogin);
		L.RegFunction("mhtPay", mhtPay);
		L.RegFunction("mhtReportRoleData", mhtReportRoleData);
		L.RegFunction("mhtExit", mhtExit);
		L.RegFunction("SdkLogin", SdkLogin);
		L.RegFunction("SdkPay", SdkPay);
		L.RegFunction("SdkReportRoleData", SdkReportRoleData);
		L.RegFunction("SdkEnterServer", SdkEnterServer);
		L.RegFunction("SdkCreateRole", SdkCreateRole);
		L.RegFunction("SdkExit", SdkExit);
		L.RegFunction("InitOneStore", InitOneStore);
		L.RegFunction("BuyProduct", BuyProduct);
		L.RegFunction("PaySuccessfulForOnestore", PaySuccessfulForOnestore);
		// Binding __eq makes Lua's == on two SDKManager userdata go through op_Equality rather
		// than raw userdata identity.
		L.RegFunction("__eq", op_Equality);
		// The shared ToLua handler gives tostring() on an instance the object's C# string form.
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		// EndClass pairs with the BeginClass above and ends the SDKManager table.
		L.EndClass();
	}

	/// <summary>
	/// The attribute marks the callback so it can be handed to the native Lua runtime as a function
	/// pointer under ahead-of-time compilation. Every callback in this class carries it for the
	/// same reason.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int InitSDK(System.IntPtr L)
	{
		try
		{
			// The count is 1 because the receiver sits in slot 1 when Lua calls obj:InitSDK(). The
			// call obj.InitSDK() without an object, or with any extra argument, fails this check.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// CheckObject raises an error if slot 1 does not hold an SDKManager, so InitSDK never
			// runs on a wrong or missing receiver.
			LuaFramework.SDKManager obj = (LuaFramework.SDKManager)LuaInterface.ToLua.CheckObject<LuaFramework.SDKManager>(L, 1);
			obj.InitSDK();
			// Returning 0 tells Lua that nothing was pushed, so the Lua call yields no values.
			return 0;
		}
		catch (System.Exception e)
		{
			// toluaL_exception reports the C# exception to Lua as a Lua error. Its result is
			// returned so the callback still exits through the path the Lua runtime expects.
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int TapDB_start(System.IntPtr L)
	{
		try
		{
			// This is a static call, so there is no self slot. SDKManager.TapDB_start(a, b, c,
			// flag) passes exactly four values, while colon syntax would make five and fail the
			// check.
			LuaInterface.ToLua.CheckArgsCount(L, 4);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			string arg2 = LuaInterface.ToLua.CheckString(L, 3);
			// luaL_checkboolean reads slot 4 as a boolean. The other three slots have already
			// passed as strings, so a type error here stops the call before SDKManager is reached.
			bool arg3 = LuaInterface.LuaDLL.luaL_checkboolean(L, 4);
			LuaFramework.SDKManager.TapDB_start(arg0, arg1, arg2, arg3);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int TapDB_setUser(System.IntPtr L)
	{
		try
		{
			// Five slots in a fixed order: a string, three numbers and a string. A Lua caller that
			// swaps two positions gets a type error rather than a silently reordered call.
			LuaInterface.ToLua.CheckArgsCount(L, 5);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			// The (int) cast truncates toward zero, so 3.9 arrives as 3 and -2.5 as -2. Numbers
			// outside the int range have no dependable result, so callers should pass whole
			// numbers within that range.
			int arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			int arg2 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			int arg3 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 4);
			string arg4 = LuaInterface.ToLua.CheckString(L, 5);
			LuaFramework.SDKManager.TapDB_setUser(arg0, arg1, arg2, arg3, arg4);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int TapDB_setLevel(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// The level number is truncated the same way, so 10.7 is passed as 10.
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			LuaFramework.SDKManager.TapDB_setLevel(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int TapDB_setServer(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			LuaFramework.SDKManager.TapDB_setServer(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int TapDB_onChargeRequest(System.IntPtr L)
	{
		try
		{
			// Six slots typed string, string, number, string, number, string. The two number slots
			// (3 and 5) are truncated to int before the call.
			LuaInterface.ToLua.CheckArgsCount(L, 6);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			int arg2 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			string arg3 = LuaInterface.ToLua.CheckString(L, 4);
			int arg4 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 5);
			string arg5 = LuaInterface.ToLua.CheckString(L, 6);
			LuaFramework.SDKManager.TapDB_onChargeRequest(arg0, arg1, arg2, arg3, arg4, arg5);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int TapDB_onChargeSuccess(System.IntPtr L)
	{
		try
		{
			// A single string, with no self slot because TapDB_onChargeSuccess is static.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			LuaFramework.SDKManager.TapDB_onChargeSuccess(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int TapDB_onChargeFail(System.IntPtr L)
	{
		try
		{
			// Two strings. Calling it with one or three values fails the exact count check.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			LuaFramework.SDKManager.TapDB_onChargeFail(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int TapDB_onChargeOnlySuccess(System.IntPtr L)
	{
		try
		{
			// Same slot layout and truncation as TapDB_onChargeRequest, so a Lua call written for
			// one matches the other positionally.
			LuaInterface.ToLua.CheckArgsCount(L, 6);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			int arg2 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			string arg3 = LuaInterface.ToLua.CheckString(L, 4);
			int arg4 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 5);
			string arg5 = LuaInterface.ToLua.CheckString(L, 6);
			LuaFramework.SDKManager.TapDB_onChargeOnlySuccess(arg0, arg1, arg2, arg3, arg4, arg5);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int PlayGamesInit(System.IntPtr L)
	{
		try
		{
			// The single argument must be a Lua function, and a nil or a table in slot 1 raises an
			// error.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// CheckLuaFunction wraps the Lua function in a LuaFunction handle, which gives
			// SDKManager a C# reference it can later use to call back into Lua.
			LuaInterface.LuaFunction arg0 = LuaInterface.ToLua.CheckLuaFunction(L, 1);
			LuaFramework.SDKManager.PlayGamesInit(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int SignInPlayGames(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// Same callback-only signature as PlayGamesInit.
			LuaInterface.LuaFunction arg0 = LuaInterface.ToLua.CheckLuaFunction(L, 1);
			LuaFramework.SDKManager.SignInPlayGames(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int GPPlayerData(System.IntPtr L)
	{
		try
		{
			// Takes no arguments, so any value passed from Lua makes the count check fail.
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			string o = LuaFramework.SDKManager.GPPlayerData();
			// The returned string is pushed, and returning 1 hands exactly that one value back to
			// the Lua caller.
			LuaInterface.LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int GoogleSignOut(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			LuaFramework.SDKManager.GoogleSignOut();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int GoogleIsLoggedIn(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			bool o = LuaFramework.SDKManager.GoogleIsLoggedIn();
			// The C# bool becomes a Lua true or false, and returning 1 makes it the call's single
			// result.
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int IabSetupSuccess(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			// Another argument-free query whose answer reaches Lua as a boolean.
			bool o = LuaFramework.SDKManager.IabSetupSuccess();
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int InitUseData(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// The single string is passed through unchanged. Any parsing of its contents happens
			// inside SDKManager.InitUseData.
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			LuaFramework.SDKManager.InitUseData(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int InitProductList(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// Takes one string, as InitUseData and InitSubsList do.
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			LuaFramework.SDKManager.InitProductList(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int InitSubsList(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			LuaFramework.SDKManager.InitSubsList(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int GoogleIabAlert(System.IntPtr L)
	{
		try
		{
			// Five strings, forwarded to GoogleIabAlert in the same order they appear on the Lua
			// stack.
			LuaInterface.ToLua.CheckArgsCount(L, 5);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			string arg2 = LuaInterface.ToLua.CheckString(L, 3);
			string arg3 = LuaInterface.ToLua.CheckString(L, 4);
			string arg4 = LuaInterface.ToLua.CheckString(L, 5);
			LuaFramework.SDKManager.GoogleIabAlert(arg0, arg1, arg2, arg3, arg4);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int PayForProduct(System.IntPtr L)
	{
		try
		{
			// Two strings in order. The slot order must match the parameter order of
			// SDKManager.PayForProduct because nothing is matched by name.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			LuaFramework.SDKManager.PayForProduct(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int PayForSubscription(System.IntPtr L)
	{
		try
		{
			// Same two-string shape as PayForProduct.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			LuaFramework.SDKManager.PayForSubscription(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int PaySuccessfulForItem(System.IntPtr L)
	{
		try
		{
			// One string, forwarded unchanged.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			LuaFramework.SDKManager.PaySuccessfulForItem(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int FBInit(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// Like PlayGamesInit, the only argument is a Lua function, wrapped as a LuaFunction
			// handle.
			LuaInterface.LuaFunction arg0 = LuaInterface.ToLua.CheckLuaFunction(L, 1);
			LuaFramework.SDKManager.FBInit(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int SignInFB(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			LuaInterface.LuaFunction arg0 = LuaInterface.ToLua.CheckLuaFunction(L, 1);
			LuaFramework.SDKManager.SignInFB(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int GetFBLoginResult(System.IntPtr L)
	{
		try
		{
			// No arguments. The string result is pushed and counted as one return value.
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			string o = LuaFramework.SDKManager.GetFBLoginResult();
			LuaInterface.LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int FBIsLoggedIn(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			// Boolean result, pushed as the single return value.
			bool o = LuaFramework.SDKManager.FBIsLoggedIn();
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int FBLoginData(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			// Returns one string to Lua in the same way as GetFBLoginResult and FBPlayerData.
			string o = LuaFramework.SDKManager.FBLoginData();
			LuaInterface.LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int FBPlayerData(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			string o = LuaFramework.SDKManager.FBPlayerData();
			LuaInterface.LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int mhtLogin(System.IntPtr L)
	{
		try
		{
			// Takes no arguments and returns nothing to Lua.
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			LuaFramework.SDKManager.mhtLogin();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int mhtPay(System.IntPtr L)
	{
		try
		{
			// Seven strings, the widest signature in this class. Each slot is type-checked in
			// order before mhtPay is called, so a type error in slot 7 still stops the whole call.
			LuaInterface.ToLua.CheckArgsCount(L, 7);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			string arg2 = LuaInterface.ToLua.CheckString(L, 3);
			string arg3 = LuaInterface.ToLua.CheckString(L, 4);
			string arg4 = LuaInterface.ToLua.CheckString(L, 5);
			string arg5 = LuaInterface.ToLua.CheckString(L, 6);
			string arg6 = LuaInterface.ToLua.CheckString(L, 7);
			LuaFramework.SDKManager.mhtPay(arg0, arg1, arg2, arg3, arg4, arg5, arg6);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int mhtReportRoleData(System.IntPtr L)
	{
		try
		{
			// Five strings, forwarded positionally.
			LuaInterface.ToLua.CheckArgsCount(L, 5);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			string arg2 = LuaInterface.ToLua.CheckString(L, 3);
			string arg3 = LuaInterface.ToLua.CheckString(L, 4);
			string arg4 = LuaInterface.ToLua.CheckString(L, 5);
			LuaFramework.SDKManager.mhtReportRoleData(arg0, arg1, arg2, arg3, arg4);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int mhtExit(System.IntPtr L)
	{
		try
		{
			// No arguments and no results, so it is a plain trigger from Lua.
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			LuaFramework.SDKManager.mhtExit();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int SdkLogin(System.IntPtr L)
	{
		try
		{
			// The exact-count check means SdkLogin() works but SdkLogin(x) raises an error instead
			// of ignoring x.
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			LuaFramework.SDKManager.SdkLogin();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int SdkPay(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// A single string is the whole payload of this call.
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			LuaFramework.SDKManager.SdkPay(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int SdkReportRoleData(System.IntPtr L)
	{
		try
		{
			// Same single-string shape as SdkPay, SdkEnterServer and SdkCreateRole.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			LuaFramework.SDKManager.SdkReportRoleData(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int SdkEnterServer(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			LuaFramework.SDKManager.SdkEnterServer(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int SdkCreateRole(System.IntPtr L)
	{
		try
		{
			// One string, forwarded unchanged.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			LuaFramework.SDKManager.SdkCreateRole(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int SdkExit(System.IntPtr L)
	{
		try
		{
			// Argument-free, like SdkLogin.
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			LuaFramework.SDKManager.SdkExit();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int InitOneStore(System.IntPtr L)
	{
		try
		{
			// Takes no arguments from Lua.
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			LuaFramework.SDKManager.InitOneStore();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int BuyProduct(System.IntPtr L)
	{
		try
		{
			// Three strings, forwarded in stack order.
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			string arg2 = LuaInterface.ToLua.CheckString(L, 3);
			LuaFramework.SDKManager.BuyProduct(arg0, arg1, arg2);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int PaySuccessfulForOnestore(System.IntPtr L)
	{
		try
		{
			// One string, forwarded unchanged.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			LuaFramework.SDKManager.PaySuccessfulForOnestore(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int op_Equality(System.IntPtr L)
	{
		try
		{
			// Lua passes both operands of ==, so the count is always 2 when the metamethod fires.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// ToObject does no type check. If an operand is not a UnityEngine.Object, the cast
			// throws InvalidCastException, and the catch below turns that into a Lua error.
			UnityEngine.Object arg0 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			// This uses UnityEngine.Object's overloaded ==, so equality follows Unity's rules
			// rather than plain reference identity. Two Lua handles to the same SDKManager
			// instance yield true.
			bool o = arg0 == arg1;
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			// Like every callback here, a failed cast or count check surfaces in Lua as an error
			// raised from the comparison.
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
