using System;
using LuaInterface;

public class MoveModeWrap
{
	/// <summary>
	/// The values are registered with no setter, so scripts can read them but cannot reassign
	/// them. Scripts set TouchAction.moveMode with them.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginEnum(typeof(MoveMode));
		L.RegVar("CLICKMODE", get_CLICKMODE, null);
		L.RegVar("DRAWMODE", get_DRAWMODE, null);
		L.RegFunction("IntToEnum", IntToEnum);
		L.EndEnum();
	}


	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_CLICKMODE(IntPtr L)
	{
		ToLua.Push(L, MoveMode.CLICKMODE);
		return 1;
	}


	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_DRAWMODE(IntPtr L)
	{
		ToLua.Push(L, MoveMode.DRAWMODE);
		return 1;
	}


	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int IntToEnum(IntPtr L)
	{
		// lua_tonumber yields 0 for a non-numeric argument, and fractions truncate toward zero.
		int arg = (int)LuaDLL.lua_tonumber(L, 1);
		MoveMode o = (MoveMode)arg;
		ToLua.Push(L, o);
		return 1;
	}
}
