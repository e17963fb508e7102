// Stands in for ToLua's LuaDLL: the few raw Lua calls the wraps make, over KeraLua. None of them
// raises a Lua error: a bad argument throws a LuaException, which the wrap's catch hands on.
using System;
using KeraLua;

namespace LuaInterface
{
	public static class LuaDLL
	{
		/// <summary>
		/// Pushes the message (msg, else the exception's) and returns -1; the thunk that called the
		/// wrap then reports the failure, and Lua raises it.
		/// </summary>
		public static int toluaL_exception(IntPtr L, Exception e, string msg = null)
		{
			Lua.FromIntPtr(L).PushString(msg ?? e.Message);
			return -1;
		}

		public static void lua_pushboolean(IntPtr L, bool value)
		{
			Lua.FromIntPtr(L).PushBoolean(value);
		}

		public static void lua_pushinteger(IntPtr L, long value)
		{
			Lua.FromIntPtr(L).PushInteger(value);
		}

		public static void lua_pushnumber(IntPtr L, double value)
		{
			Lua.FromIntPtr(L).PushNumber(value);
		}

		// Pushes nil for null.
		public static void lua_pushstring(IntPtr L, string value)
		{
			Lua.FromIntPtr(L).PushString(value);
		}

		// 0 when the value is not a number.
		public static double lua_tonumber(IntPtr L, int index)
		{
			return Lua.FromIntPtr(L).ToNumber(index);
		}

		public static double luaL_checknumber(IntPtr L, int index)
		{
			Lua l = Lua.FromIntPtr(L);
			if (!l.IsNumber(index))
			{
				throw ToLua.ArgError(L, index, "number");
			}
			return l.ToNumber(index);
		}
	}
}
