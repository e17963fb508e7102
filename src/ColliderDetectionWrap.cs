/// <summary>
/// Registers ColliderDetection with a ToLua state as a MonoBehaviour subclass, exposing only the
/// equality and tostring metamethods to Lua.
/// </summary>
public class ColliderDetectionWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(ColliderDetection), typeof(UnityEngine.MonoBehaviour));
		// Function registrations must sit between BeginClass and EndClass to attach to this
		// class's metatable.
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		L.EndClass();
	}
	/// <summary>
	/// Is Object Equal
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int op_Equality(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object arg0 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			// Unity's overloaded operator treats a destroyed object as equal to null.
			bool o = arg0 == arg1;
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			// Turns the managed exception into a Lua error.
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
