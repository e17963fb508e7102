// Stands in for ToLua's small LuaInterface types: the callback delegate the wraps expose, the
// attributes they carry (nothing reads them here), and the exception a Lua error becomes in C#.
using System;

namespace LuaInterface
{
	/// <summary>
	/// A C# function Lua can call. It returns the number of results it pushed, or the -1 of
	/// LuaDLL.toluaL_exception when it failed (the message is then on top of the stack).
	/// </summary>
	public delegate int LuaCSFunction(IntPtr luaState);

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class MonoPInvokeCallbackAttribute : Attribute
	{
		public MonoPInvokeCallbackAttribute(Type type)
		{
		}
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class NoToLuaAttribute : Attribute
	{
	}

	public class LuaException : Exception
	{
		public LuaException(string message) : base(message)
		{
		}
	}
}
