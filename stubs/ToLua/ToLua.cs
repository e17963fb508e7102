// Stands in for ToLua's ToLua class: moving values between the Lua stack and C# for the wraps.
// The Check calls throw a LuaException instead of raising a Lua error.
using System;
using KeraLua;

namespace LuaInterface
{
	public static class ToLua
	{
		/// <summary>
		/// Pushes nil for null (and for a destroyed UnityEngine.Object), a string, boolean or
		/// number as such, and anything else (enums too) as a userdata mapping back to it.
		/// </summary>
		public static void Push(IntPtr L, object o)
		{
			Lua l = Lua.FromIntPtr(L);
			if (o == null || (o is UnityEngine.Object && (UnityEngine.Object)o == null))
			{
				l.PushNil();
				return;
			}
			TypeCode code = o is Enum ? TypeCode.Object : Type.GetTypeCode(o.GetType());
			if (code == TypeCode.String || code == TypeCode.Char)
			{
				l.PushString(o.ToString());
			}
			else if (code == TypeCode.Boolean)
			{
				l.PushBoolean((bool)o);
			}
			else if (code >= TypeCode.SByte && code <= TypeCode.UInt64)
			{
				l.PushInteger(Convert.ToInt64(o));
			}
			else if (code >= TypeCode.Single && code <= TypeCode.Decimal)
			{
				l.PushNumber(Convert.ToDouble(o));
			}
			else
			{
				LuaState.Get(L).PushObject(l, o);
			}
		}

		/// <summary>
		/// The value at index: a number as double, a string, a boolean, the C# object of a
		/// userdata; null for nil and anything else.
		/// </summary>
		public static object ToObject(IntPtr L, int index)
		{
			Lua l = Lua.FromIntPtr(L);
			switch (l.Type(index))
			{
				case LuaType.Number:
					return l.ToNumber(index);
				case LuaType.String:
					return l.ToString(index, false);
				case LuaType.Boolean:
					return l.ToBoolean(index);
				case LuaType.UserData:
					return LuaState.Get(L).GetObject(l, index);
				default:
					return null;
			}
		}

		public static void CheckArgsCount(IntPtr L, int count)
		{
			int top = Lua.FromIntPtr(L).GetTop();
			if (top != count)
			{
				throw new LuaException("expected " + count + " arguments, got " + top);
			}
		}

		/// <summary>
		/// The object at index if it is a type (or nil, for a reference type); else throws.
		/// </summary>
		public static object CheckObject(IntPtr L, int index, Type type)
		{
			object o = ToObject(L, index);
			if (o == null ? Lua.FromIntPtr(L).IsNoneOrNil(index) && !type.IsValueType : type.IsInstanceOfType(o))
			{
				return o;
			}
			throw ArgError(L, index, type.Name);
		}

		public static object CheckUnityObject(IntPtr L, int index, Type type)
		{
			return CheckObject(L, index, type);
		}

		/// <summary>
		/// The string (or number, as text) at index, null for nil; else throws.
		/// </summary>
		public static string CheckString(IntPtr L, int index)
		{
			Lua l = Lua.FromIntPtr(L);
			if (l.IsNoneOrNil(index))
			{
				return null;
			}
			if (!l.IsStringOrNumber(index))
			{
				throw ArgError(L, index, "string");
			}
			return l.ToString(index, false);
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int op_ToString(IntPtr L)
		{
			object o = ToObject(L, 1);
			Lua.FromIntPtr(L).PushString(o != null ? o.ToString() : "nil");
			return 1;
		}

		internal static LuaException ArgError(IntPtr L, int index, string expected)
		{
			Lua l = Lua.FromIntPtr(L);
			object o = ToObject(L, index);
			string got = l.Type(index) == LuaType.UserData && o != null ? o.GetType().Name : l.TypeName(index);
			return new LuaException("bad argument #" + index + " (" + expected + " expected, got " + got + ")");
		}
	}
}
