/*
 * Registers Lua metamethods for EventObject so Lua code can write event + func or event - func.
 * Each metamethod stores the Lua function and the operation on the event object and returns that
 * same object to Lua.
 */
using System;
using LuaInterface;

public class LuaInterface_EventObjectWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(LuaInterface.EventObject), typeof(System.Object));
		L.RegFunction("__add", op_Addition);
		L.RegFunction("__sub", op_Subtraction);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int op_Subtraction(IntPtr L)
	{
		try
		{
			LuaInterface.EventObject obj = (LuaInterface.EventObject)ToLua.CheckObject(L, 1, typeof(LuaInterface.EventObject));
			obj.func = ToLua.CheckLuaFunction(L, 2);
			obj.op = LuaInterface.EventOp.Sub;
			ToLua.Push(L, obj);
			return 1;
		}
		catch (Exception e)
		{
			// Exceptions are turned into a Lua error through toluaL_exception instead of leaving
			// the callback.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int op_Addition(IntPtr L)
	{
		try
		{
			LuaInterface.EventObject obj = (LuaInterface.EventObject)ToLua.CheckObject(L, 1, typeof(LuaInterface.EventObject));

			obj.func = ToLua.CheckLuaFunction(L, 2);
			obj.op = LuaInterface.EventOp.Add;

			ToLua.Push(L, obj);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
