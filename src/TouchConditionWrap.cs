/*
 * Publishes the TouchCondition enum to Lua as a read-only table: each registered name has a getter
 * and a null setter, so Lua can read the six members but cannot assign them. IntToEnum turns a
 * number from Lua back into a TouchCondition.
 */
using System;
using LuaInterface;

public class TouchConditionWrap
{
	public static void Register(LuaState L)
	{
		L.BeginEnum(typeof(TouchCondition));
		L.RegVar("CLICK", get_CLICK, null);
		L.RegVar("MOVE", get_MOVE, null);
		L.RegVar("ROTATE", get_ROTATE, null);
		L.RegVar("SIZE", get_SIZE, null);
		L.RegVar("DRAW", get_DRAW, null);
		L.RegVar("DEFAULT", get_DEFAULT, null);
		L.RegFunction("IntToEnum", IntToEnum);
		L.EndEnum();
	}
	
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_CLICK(IntPtr L)
	{
		// Pushes the enum value itself rather than its integer, so Lua receives the enum object.
		ToLua.Push(L, TouchCondition.CLICK);
		return 1;
	}
	
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_MOVE(IntPtr L)
	{
		ToLua.Push(L, TouchCondition.MOVE);
		return 1;
	}
	
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_ROTATE(IntPtr L)
	{
		ToLua.Push(L, TouchCondition.ROTATE);
		return 1;
	}
	
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_SIZE(IntPtr L)
	{
		ToLua.Push(L, TouchCondition.SIZE);
		return 1;
	}
	
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_DRAW(IntPtr L)
	{
		ToLua.Push(L, TouchCondition.DRAW);
		return 1;
	}
	
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_DEFAULT(IntPtr L)
	{
		ToLua.Push(L, TouchCondition.DEFAULT);
		return 1;
	}
	
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int IntToEnum(IntPtr L)
	{
		// lua_tonumber gives 0 for an argument that is not a number. The cast to TouchCondition
		// accepts any int, so values outside the six named members still come back as an enum.
		int arg = (int)LuaDLL.lua_tonumber(L, 1);
		TouchCondition o = (TouchCondition)arg;
		ToLua.Push(L, o);
		return 1;
	}
}
