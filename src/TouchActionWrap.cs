using System;
using UnityEngine.UI;
using LuaInterface;

public class TouchActionWrap
{
	public TouchActionWrap()
	{
	}
	
	
	public static void Register(LuaInterface.LuaState L)
	{
		// Registering MonoBehaviour as the base lets scripts reach inherited members through this
		// type's table.
		L.BeginClass(typeof(TouchAction), typeof(UnityEngine.MonoBehaviour), null);
		// Lua's __eq routes through op_Equality so two userdata wrapping the same object compare
		// equal.
		L.RegFunction("__eq", new LuaInterface.LuaCSFunction(TouchActionWrap.op_Equality));
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		L.RegVar("moveMode", new LuaInterface.LuaCSFunction(TouchActionWrap.get_moveMode), new LuaInterface.LuaCSFunction(TouchActionWrap.set_moveMode));
		L.RegVar("touchCondition", new LuaInterface.LuaCSFunction(TouchActionWrap.get_touchCondition), new LuaInterface.LuaCSFunction(TouchActionWrap.set_touchCondition));
		L.RegVar("tarVect", new LuaInterface.LuaCSFunction(TouchActionWrap.get_tarVect), new LuaInterface.LuaCSFunction(TouchActionWrap.set_tarVect));
		L.RegVar("targetObj", new LuaInterface.LuaCSFunction(TouchActionWrap.get_targetObj), new LuaInterface.LuaCSFunction(TouchActionWrap.set_targetObj));
		L.RegVar("rotateIndex", new LuaInterface.LuaCSFunction(TouchActionWrap.get_rotateIndex), new LuaInterface.LuaCSFunction(TouchActionWrap.set_rotateIndex));
		L.RegVar("graphicRaycaster", new LuaInterface.LuaCSFunction(TouchActionWrap.get_graphicRaycaster), new LuaInterface.LuaCSFunction(TouchActionWrap.set_graphicRaycaster));
		L.RegVar("eventSystem", new LuaInterface.LuaCSFunction(TouchActionWrap.get_eventSystem), new LuaInterface.LuaCSFunction(TouchActionWrap.set_eventSystem));
		L.EndClass();
	}
	
	
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int op_Equality(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object obj = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object obj2 = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// Unity's overloaded == is used, so a destroyed object compares equal to nil. An
			// argument that is not a UnityEngine.Object fails the cast and becomes a Lua error.
			bool b = obj == obj2;
			LuaDLL.lua_pushboolean(L, b);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	
	/// <summary>
	/// moveMode, touchCondition, tarVect, targetObj and rotateIndex are read and written through
	/// the TouchAction type, not an instance. Every TouchAction shares one value, and the self
	/// argument is ignored.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_moveMode(IntPtr L)
	{
		try
		{
			ToLua.Push(L, TouchAction.moveMode);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}
	
	
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_touchCondition(IntPtr L)
	{
		try
		{
			ToLua.Push(L, TouchAction.touchCondition);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}
	
	
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_tarVect(IntPtr L)
	{
		try
		{
			// The float is widened to double because Lua numbers are doubles.
			LuaDLL.lua_pushnumber(L, (double)TouchAction.tarVect);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}
	
	
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_targetObj(IntPtr L)
	{
		try
		{
			ToLua.Push(L, TouchAction.targetObj);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}
	
	
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_rotateIndex(IntPtr L)
	{
		try
		{
			LuaDLL.lua_pushinteger(L, (int)TouchAction.rotateIndex);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}
	
	
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_graphicRaycaster(IntPtr L)
	{
		// obj stays null until ToObject succeeds. The catch can then tell a nil receiver from any
		// other failure.
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			TouchAction touchAction = (TouchAction)obj;
			UnityEngine.UI.GraphicRaycaster graphicRaycaster = touchAction.graphicRaycaster;
			ToLua.Push(L, graphicRaycaster);
			return 1;
		}
		catch (Exception e)
		{
			// A nil receiver casts to a null TouchAction, and the member read throws. That error
			// is reported in Lua's own "attempt to index" wording.
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index graphicRaycaster on a nil value" : e.Message);
		}
	}
	
	
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_eventSystem(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			TouchAction touchAction = (TouchAction)obj;
			UnityEngine.EventSystems.EventSystem eventSystem = touchAction.eventSystem;
			ToLua.Push(L, eventSystem);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index eventSystem on a nil value" : e.Message);
		}
	}
	
	
	/// <summary>
	/// Setters take the new value at stack index 2 because index 1 holds the receiver. They return
	/// 0 since nothing is pushed back.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_moveMode(IntPtr L)
	{
		try
		{
			MoveMode moveMode = (MoveMode)ToLua.CheckObject(L, 2, typeof(MoveMode));
			TouchAction.moveMode = moveMode;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}
	
	
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_touchCondition(IntPtr L)
	{
		try
		{
			TouchCondition touchCondition = (TouchCondition)ToLua.CheckObject(L, 2, typeof(TouchCondition));
			TouchAction.touchCondition = touchCondition;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}
	
	
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_tarVect(IntPtr L)
	{
		try
		{
			// The Lua double is narrowed to float, so digits beyond float precision are lost.
			float tarVect = (float)LuaDLL.luaL_checknumber(L, 2);
			TouchAction.tarVect = tarVect;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}
	
	
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_targetObj(IntPtr L)
	{
		try
		{
			UnityEngine.GameObject targetObj = (UnityEngine.GameObject)ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.GameObject));
			TouchAction.targetObj = targetObj;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}
	
	
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_rotateIndex(IntPtr L)
	{
		try
		{
			// The cast truncates toward zero: 2.7 becomes 2 and -1.5 becomes -1.
			int rotateIndex = (int)LuaDLL.luaL_checknumber(L, 2);
			TouchAction.rotateIndex = rotateIndex;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}
	
	
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_graphicRaycaster(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			TouchAction touchAction = (TouchAction)obj;
			UnityEngine.UI.GraphicRaycaster graphicRaycaster = (UnityEngine.UI.GraphicRaycaster)ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.UI.GraphicRaycaster));
			touchAction.graphicRaycaster = graphicRaycaster;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index graphicRaycaster on a nil value" : e.Message);
		}
	}
	
	
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_eventSystem(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			TouchAction touchAction = (TouchAction)obj;
			UnityEngine.EventSystems.EventSystem eventSystem = (UnityEngine.EventSystems.EventSystem)ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.EventSystems.EventSystem));
			touchAction.eventSystem = eventSystem;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index eventSystem on a nil value" : e.Message);
		}
	}
}
