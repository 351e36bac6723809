/// <summary>
/// Exposes the static helpers of LuaFramework.UIHelper to Lua. Register builds a class table that
/// maps each Lua name to a static callback. Each callback reads its arguments off the Lua stack,
/// checks their count and types, calls the matching UIHelper method, and pushes any result back.
/// Each callback returns how many values it left for Lua: 0 for the setters, and 1 for the
/// constructor and the three slider getters. Where Lua may pass a varying number of arguments, the
/// callback branches on the stack height and fills missing trailing values with fixed defaults, and
/// any C# exception inside a callback is caught and reported to Lua as an error.
/// </summary>
public class LuaFramework_UIHelperWrap
{
	/// <summary>
	/// Every RegFunction call sits between BeginClass and EndClass, which open and close the table
	/// these names are added to. BeginClass ties that table to UIHelper and gives it System.Object
	/// as its base type. The string in each RegFunction is the name Lua code uses, and it matches
	/// the UIHelper method that the callback forwards to.
	/// </summary>
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(LuaFramework.UIHelper), typeof(System.Object), null);
		L.RegFunction("FindAndSetGridLayoutGroupPadding", FindAndSetGridLayoutGroupPadding);
		L.RegFunction("FindAndSetGridLayoutGroupCell", FindAndSetGridLayoutGroupCell);
		L.RegFunction("SetGridLayoutGroupAutoHeight", SetGridLayoutGroupAutoHeight);
		L.RegFunction("SetGridLayoutGroupAutoWidth", SetGridLayoutGroupAutoWidth);
		L.RegFunction("SetVerticalLayoutGroupAutoHeight", SetVerticalLayoutGroupAutoHeight);
		L.RegFunction("SetHorizontalLayoutGroupAutoWidth", SetHorizontalLayoutGroupAutoWidth);
		L.RegFunction("FindAndSetSliderValue", FindAndSetSliderValue);
		L.RegFunction("SetSliderValue", SetSliderValue);
		L.RegFunction("GetSliderCurValue", GetSliderCurValue);
		L.RegFunction("GetSliderMinValue", GetSliderMinValue);
		L.RegFunction("GetSliderMaxValue", GetSliderMaxValue);
		L.RegFunction("FindAndSetDropdownData", FindAndSetDropdownData);
		L.RegFunction("ResetObjectZero", ResetObjectZero);
		L.RegFunction("SetObjLocalScale", SetObjLocalScale);
		L.RegFunction("SetObjAnchoredPosition3D", SetObjAnchoredPosition3D);
		L.RegFunction("SetObjAnchoredRotation3D", SetObjAnchoredRotation3D);
		L.RegFunction("SetObjAnchoredPositionX", SetObjAnchoredPositionX);
		L.RegFunction("SetObjAnchoredPositionY", SetObjAnchoredPositionY);
		L.RegFunction("SetObjAnchoredPositionZ", SetObjAnchoredPositionZ);
		L.RegFunction("RebuildRecttransformImmediate", RebuildRecttransformImmediate);
		L.RegFunction("RebuildRecttransform", RebuildRecttransform);
		L.RegFunction("SetAnchorCovered", SetAnchorCovered);
		L.RegFunction("SetAnchorTopLeft", SetAnchorTopLeft);
		L.RegFunction("SetAnchorTopRight", SetAnchorTopRight);
		L.RegFunction("SetAnchorBottomLeft", SetAnchorBottomLeft);
		L.RegFunction("SetAnchorBottomRight", SetAnchorBottomRight);
		L.RegFunction("SetAnchorTopCenter", SetAnchorTopCenter);
		L.RegFunction("SetAnchorBottomCenter", SetAnchorBottomCenter);
		L.RegFunction("SetAnchorLeftCenter", SetAnchorLeftCenter);
		L.RegFunction("SetAnchorRightCenter", SetAnchorRightCenter);
		L.RegFunction("SetAnchorMidCenter", SetAnchorMidCenter);
		L.RegFunction("SetPivot", SetPivot);
		L.RegFunction("HideChild", HideChild);
		L.RegFunction("ShowChild", ShowChild);
		L.RegFunction("SetObjLastSibling", SetObjLastSibling);
		// "New" is bound to the constructor callback, so Lua code creates an instance with
		// UIHelper.New() rather than calling a C# constructor directly.
		L.RegFunction("New", _CreateLuaFramework_UIHelper);
		// __tostring is the Lua metamethod that tostring() looks up, so printing a wrapped
		// UIHelper in Lua goes through the shared ToLua string conversion.
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		L.EndClass();
	}

	/// <summary>
	/// The attribute marks this static method as a target that native Lua code calls back into,
	/// which ahead-of-time compiled platforms require for delegates passed to native code. All
	/// callbacks below carry it for the same reason.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int _CreateLuaFramework_UIHelper(System.IntPtr L)
	{
		try
		{
			// lua_gettop returns the height of this call's stack frame, which at this point holds
			// only the arguments Lua passed, so it serves as the argument count.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			// Only the zero-argument form is accepted; UIHelper.New(1) has a count of 1 and falls
			// to the error branch.
			if (count == 0)
			{
				LuaFramework.UIHelper obj = new LuaFramework.UIHelper();
				// The new instance is pushed as a Lua userdata, and returning 1 tells Lua that
				// exactly one result is on the stack.
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				// luaL_throw raises a Lua error carrying this message, and its result is returned
				// so the method still yields an int on every path.
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: LuaFramework.UIHelper.New");
			}
		}
		catch (System.Exception e)
		{
			// Any managed exception from the try block is turned into a Lua error here instead of
			// being left to unwind into the native Lua runtime. Every callback in this class ends
			// with the same catch.
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int FindAndSetGridLayoutGroupPadding(System.IntPtr L)
	{
		try
		{
			// Exactly five arguments are required: one GameObject followed by four numbers.
			// Passing four or six raises a Lua error before any argument is read.
			LuaInterface.ToLua.CheckArgsCount(L, 5);
			// CheckObject raises a Lua error if argument 1 is not a GameObject, so the cast after
			// it is expected to succeed.
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.GameObject));
			// luaL_checknumber returns a double, and the cast to int truncates toward zero. For
			// example, 3.9 becomes 3 and -1.5 becomes -1.
			int arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			int arg2 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			int arg3 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 4);
			int arg4 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 5);
			// The four numbers are forwarded in stack order, arguments 2 through 5.
			LuaFramework.UIHelper.FindAndSetGridLayoutGroupPadding(arg0, arg1, arg2, arg3, arg4);
			// Nothing is pushed, so 0 results are returned to Lua.
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int FindAndSetGridLayoutGroupCell(System.IntPtr L)
	{
		try
		{
			// Two arguments are required: a GameObject and a two-component vector.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.GameObject));
			// The vector is read with ToVector2 rather than a Check call, so this wrapper applies
			// no type check to argument 2 of its own.
			UnityEngine.Vector2 arg1 = LuaInterface.ToLua.ToVector2(L, 2);
			LuaFramework.UIHelper.FindAndSetGridLayoutGroupCell(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetGridLayoutGroupAutoHeight(System.IntPtr L)
	{
		try
		{
			// Takes only the GameObject. Any other count raises a Lua error.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.GameObject));
			LuaFramework.UIHelper.SetGridLayoutGroupAutoHeight(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetGridLayoutGroupAutoWidth(System.IntPtr L)
	{
		try
		{
			// The stack height selects the overload: one argument calls the single-parameter form,
			// and two arguments also pass a float.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			if (count == 1)
			{
				UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.GameObject));
				LuaFramework.UIHelper.SetGridLayoutGroupAutoWidth(arg0);
				return 0;
			}
			else if (count == 2)
			{
				UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.GameObject));
				// The double from Lua is narrowed to float, so values needing more than float
				// precision are rounded before they reach UIHelper.
				float arg1 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
				LuaFramework.UIHelper.SetGridLayoutGroupAutoWidth(arg0, arg1);
				return 0;
			}
			else
			{
				// Any other count, including 0 or 3, ends up here.
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.UIHelper.SetGridLayoutGroupAutoWidth");
			}
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetVerticalLayoutGroupAutoHeight(System.IntPtr L)
	{
		try
		{
			// Follows the same count dispatch as the grid width wrapper: count 1 calls the
			// one-parameter overload, and count 2 adds a float read from argument 2.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			if (count == 1)
			{
				UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.GameObject));
				LuaFramework.UIHelper.SetVerticalLayoutGroupAutoHeight(arg0);
				return 0;
			}
			else if (count == 2)
			{
				UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.GameObject));
				// The float is read only in the two-argument branch. The one-argument branch never
				// touches stack slot 2.
				float arg1 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
				LuaFramework.UIHelper.SetVerticalLayoutGroupAutoHeight(arg0, arg1);
				return 0;
			}
			else
			{
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.UIHelper.SetVerticalLayoutGroupAutoHeight");
			}
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetHorizontalLayoutGroupAutoWidth(System.IntPtr L)
	{
		try
		{
			// Dispatch matches the vertical layout wrapper, but it forwards to the horizontal
			// width helper.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			if (count == 1)
			{
				UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.GameObject));
				LuaFramework.UIHelper.SetHorizontalLayoutGroupAutoWidth(arg0);
				return 0;
			}
			else if (count == 2)
			{
				UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.GameObject));
				float arg1 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
				LuaFramework.UIHelper.SetHorizontalLayoutGroupAutoWidth(arg0, arg1);
				return 0;
			}
			else
			{
				// Calls with no arguments or with three or more arguments raise this error.
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.UIHelper.SetHorizontalLayoutGroupAutoWidth");
			}
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int FindAndSetSliderValue(System.IntPtr L)
	{
		try
		{
			// Accepts 2 to 4 arguments. Any trailing number Lua leaves out is replaced by a fixed
			// default before the call, so UIHelper always receives four values.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			if (count == 2)
			{
				UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.GameObject));
				float arg1 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
				// With only a value given, the last two parameters are 0f and 1f. For example,
				// (obj, 0.5) becomes (obj, 0.5, 0, 1).
				LuaFramework.UIHelper.FindAndSetSliderValue(arg0, arg1, 0f, 1f);
				return 0;
			}
			else if (count == 3)
			{
				UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.GameObject));
				float arg1 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
				float arg2 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
				// With three arguments only the last parameter defaults to 1f. For example, (obj,
				// 5, 2) becomes (obj, 5, 2, 1), and the values are forwarded without being
				// compared.
				LuaFramework.UIHelper.FindAndSetSliderValue(arg0, arg1, arg2, 1f);
				return 0;
			}
			else if (count == 4)
			{
				UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.GameObject));
				float arg1 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
				float arg2 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
				float arg3 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 4);
				// All four numbers are forwarded unchanged, in stack order.
				LuaFramework.UIHelper.FindAndSetSliderValue(arg0, arg1, arg2, arg3);
				return 0;
			}
			else
			{
				// Fewer than two or more than four arguments raise this error.
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.UIHelper.FindAndSetSliderValue");
			}
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetSliderValue(System.IntPtr L)
	{
		try
		{
			// Mirrors FindAndSetSliderValue, including the 0f and 1f defaults, but argument 1 must
			// already be a Slider component rather than a GameObject.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			if (count == 2)
			{
				// The generic CheckObject checks that argument 1 is a UnityEngine.UI.Slider before
				// the cast.
				UnityEngine.UI.Slider arg0 = (UnityEngine.UI.Slider)LuaInterface.ToLua.CheckObject<UnityEngine.UI.Slider>(L, 1);
				float arg1 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
				// Two arguments become (slider, value, 0, 1).
				LuaFramework.UIHelper.SetSliderValue(arg0, arg1, 0f, 1f);
				return 0;
			}
			else if (count == 3)
			{
				UnityEngine.UI.Slider arg0 = (UnityEngine.UI.Slider)LuaInterface.ToLua.CheckObject<UnityEngine.UI.Slider>(L, 1);
				float arg1 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
				float arg2 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
				// Three arguments keep the third number and default the fourth to 1.
				LuaFramework.UIHelper.SetSliderValue(arg0, arg1, arg2, 1f);
				return 0;
			}
			else if (count == 4)
			{
				UnityEngine.UI.Slider arg0 = (UnityEngine.UI.Slider)LuaInterface.ToLua.CheckObject<UnityEngine.UI.Slider>(L, 1);
				float arg1 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
				float arg2 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
				float arg3 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 4);
				LuaFramework.UIHelper.SetSliderValue(arg0, arg1, arg2, arg3);
				return 0;
			}
			else
			{
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.UIHelper.SetSliderValue");
			}
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetSliderCurValue(System.IntPtr L)
	{
		try
		{
			// Only the Slider argument is accepted. The value it gets back is returned to Lua.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			UnityEngine.UI.Slider arg0 = (UnityEngine.UI.Slider)LuaInterface.ToLua.CheckObject<UnityEngine.UI.Slider>(L, 1);
			float o = LuaFramework.UIHelper.GetSliderCurValue(arg0);
			// The float result is widened to a Lua number. Returning 1 makes it the single value
			// the Lua caller receives.
			LuaInterface.LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetSliderMinValue(System.IntPtr L)
	{
		try
		{
			// Same shape as GetSliderCurValue, and it returns one number to Lua.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			UnityEngine.UI.Slider arg0 = (UnityEngine.UI.Slider)LuaInterface.ToLua.CheckObject<UnityEngine.UI.Slider>(L, 1);
			float o = LuaFramework.UIHelper.GetSliderMinValue(arg0);
			LuaInterface.LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetSliderMaxValue(System.IntPtr L)
	{
		try
		{
			// Same shape again, and it pushes exactly one number for the caller.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			UnityEngine.UI.Slider arg0 = (UnityEngine.UI.Slider)LuaInterface.ToLua.CheckObject<UnityEngine.UI.Slider>(L, 1);
			float o = LuaFramework.UIHelper.GetSliderMaxValue(arg0);
			LuaInterface.LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int FindAndSetDropdownData(System.IntPtr L)
	{
		try
		{
			// Takes a GameObject and a string. The string is passed through unchanged, so parsing
			// its contents is left to UIHelper.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.GameObject));
			// CheckString raises a Lua error when argument 2 is not a string.
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			LuaFramework.UIHelper.FindAndSetDropdownData(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int ResetObjectZero(System.IntPtr L)
	{
		try
		{
			// Exactly one GameObject is accepted, and nothing is returned.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.GameObject));
			LuaFramework.UIHelper.ResetObjectZero(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetObjLocalScale(System.IntPtr L)
	{
		try
		{
			// Four arguments are required: the GameObject and three numbers. Each number is
			// narrowed to float and forwarded in stack order, arguments 2 to 4.
			LuaInterface.ToLua.CheckArgsCount(L, 4);
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.GameObject));
			float arg1 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			float arg2 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			float arg3 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 4);
			LuaFramework.UIHelper.SetObjLocalScale(arg0, arg1, arg2, arg3);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetObjAnchoredPosition3D(System.IntPtr L)
	{
		try
		{
			// Same argument layout as SetObjLocalScale: a GameObject followed by three numbers
			// forwarded in stack order.
			LuaInterface.ToLua.CheckArgsCount(L, 4);
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.GameObject));
			float arg1 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			float arg2 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			float arg3 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 4);
			LuaFramework.UIHelper.SetObjAnchoredPosition3D(arg0, arg1, arg2, arg3);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetObjAnchoredRotation3D(System.IntPtr L)
	{
		try
		{
			// Also takes a GameObject plus three numbers narrowed to float. Passing only two
			// numbers raises an error rather than defaulting the third.
			LuaInterface.ToLua.CheckArgsCount(L, 4);
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.GameObject));
			float arg1 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			float arg2 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			float arg3 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 4);
			LuaFramework.UIHelper.SetObjAnchoredRotation3D(arg0, arg1, arg2, arg3);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetObjAnchoredPositionX(System.IntPtr L)
	{
		try
		{
			// The single-axis setters take exactly two arguments: the GameObject and one number.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.GameObject));
			float arg1 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			LuaFramework.UIHelper.SetObjAnchoredPositionX(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetObjAnchoredPositionY(System.IntPtr L)
	{
		try
		{
			// Same two-argument form as the X setter, forwarded to the Y variant.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.GameObject));
			float arg1 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			LuaFramework.UIHelper.SetObjAnchoredPositionY(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetObjAnchoredPositionZ(System.IntPtr L)
	{
		try
		{
			// Same two-argument form, forwarded to the Z variant.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.GameObject));
			float arg1 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			LuaFramework.UIHelper.SetObjAnchoredPositionZ(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int RebuildRecttransformImmediate(System.IntPtr L)
	{
		try
		{
			// Argument 1 is checked as a Transform, not a RectTransform. Because RectTransform
			// derives from Transform, either is accepted here.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.CheckObject<UnityEngine.Transform>(L, 1);
			LuaFramework.UIHelper.RebuildRecttransformImmediate(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int RebuildRecttransform(System.IntPtr L)
	{
		try
		{
			// Takes the same single Transform argument as the immediate variant and forwards it to
			// the non-immediate helper.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.CheckObject<UnityEngine.Transform>(L, 1);
			LuaFramework.UIHelper.RebuildRecttransform(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetAnchorCovered(System.IntPtr L)
	{
		try
		{
			// The anchor setters require argument 1 to be a RectTransform. A plain Transform or a
			// GameObject raises a Lua error.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.RectTransform));
			LuaFramework.UIHelper.SetAnchorCovered(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetAnchorTopLeft(System.IntPtr L)
	{
		try
		{
			// Same one-argument RectTransform check. No offsets or sizes are taken from Lua.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.RectTransform));
			LuaFramework.UIHelper.SetAnchorTopLeft(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetAnchorTopRight(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.RectTransform));
			LuaFramework.UIHelper.SetAnchorTopRight(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetAnchorBottomLeft(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.RectTransform));
			LuaFramework.UIHelper.SetAnchorBottomLeft(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetAnchorBottomRight(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.RectTransform));
			LuaFramework.UIHelper.SetAnchorBottomRight(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetAnchorTopCenter(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.RectTransform));
			LuaFramework.UIHelper.SetAnchorTopCenter(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetAnchorBottomCenter(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.RectTransform));
			LuaFramework.UIHelper.SetAnchorBottomCenter(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetAnchorLeftCenter(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.RectTransform));
			LuaFramework.UIHelper.SetAnchorLeftCenter(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetAnchorRightCenter(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.RectTransform));
			LuaFramework.UIHelper.SetAnchorRightCenter(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetAnchorMidCenter(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.RectTransform));
			LuaFramework.UIHelper.SetAnchorMidCenter(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetPivot(System.IntPtr L)
	{
		try
		{
			// Two arguments: a RectTransform and a vector read with ToVector2, as in
			// FindAndSetGridLayoutGroupCell.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.RectTransform));
			UnityEngine.Vector2 arg1 = LuaInterface.ToLua.ToVector2(L, 2);
			LuaFramework.UIHelper.SetPivot(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int HideChild(System.IntPtr L)
	{
		try
		{
			// Takes a Transform and returns nothing to Lua.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.CheckObject<UnityEngine.Transform>(L, 1);
			LuaFramework.UIHelper.HideChild(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int ShowChild(System.IntPtr L)
	{
		try
		{
			// Takes one Transform, like HideChild, and forwards it to ShowChild.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.CheckObject<UnityEngine.Transform>(L, 1);
			LuaFramework.UIHelper.ShowChild(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetObjLastSibling(System.IntPtr L)
	{
		try
		{
			// Unlike the Transform-based helpers, this one takes a GameObject as its only
			// argument.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.GameObject));
			LuaFramework.UIHelper.SetObjLastSibling(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
