/*
 * Exposes the TouchAction component to Lua through ToLua: Register binds Lua-side names to the
 * static callbacks below, and Lua calls those callbacks whenever a script compares, reads or
 * assigns the registered members. Five members (moveMode, touchCondition, tarVect, targetObj,
 * rotateIndex) live on the TouchAction type itself, so their accessors ignore any receiver.
 * graphicRaycaster and eventSystem belong to one component and need the instance at stack slot 1.
 * Each callback returns how many values it left on the Lua stack and turns any C# exception into a
 * Lua error.
 */
using System;
using UnityEngine.UI;
using LuaInterface;

public class TouchActionWrap
{
	/// <summary>
	/// Every RegFunction and RegVar between BeginClass and EndClass attaches to TouchAction's Lua
	/// class, whose base is MonoBehaviour, so any new binding must sit before EndClass.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(TouchAction), typeof(UnityEngine.MonoBehaviour));
		// Mapping __eq here makes the Lua == operator on two TouchAction values run op_Equality
		// instead of Lua's default reference comparison.
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.RegVar("moveMode", get_moveMode, set_moveMode);
		L.RegVar("touchCondition", get_touchCondition, set_touchCondition);
		L.RegVar("tarVect", get_tarVect, set_tarVect);
		L.RegVar("targetObj", get_targetObj, set_targetObj);
		L.RegVar("rotateIndex", get_rotateIndex, set_rotateIndex);
		L.RegVar("graphicRaycaster", get_graphicRaycaster, set_graphicRaycaster);
		L.RegVar("eventSystem", get_eventSystem, set_eventSystem);
		L.EndClass();
	}
	
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int op_Equality(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			// Both operands are cast to UnityEngine.Object so that Unity's overloaded == is used
			// rather than plain reference equality.
			UnityEngine.Object obj = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object obj2 = (UnityEngine.Object)ToLua.ToObject(L, 2);
			bool b = obj == obj2;
			LuaDLL.lua_pushboolean(L, b);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_moveMode(IntPtr L)
	{
		try
		{
			// moveMode is read from the TouchAction type, not from an instance, so nothing is
			// taken from the stack before pushing.
			ToLua.Push(L, TouchAction.moveMode);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_touchCondition(IntPtr L)
	{
		try
		{
			ToLua.Push(L, TouchAction.touchCondition);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_tarVect(IntPtr L)
	{
		try
		{
			// tarVect reaches Lua as a plain number, and set_tarVect narrows it back to float.
			LuaDLL.lua_pushnumber(L, TouchAction.tarVect);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_targetObj(IntPtr L)
	{
		try
		{
			ToLua.Push(L, TouchAction.targetObj);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_rotateIndex(IntPtr L)
	{
		try
		{
			LuaDLL.lua_pushinteger(L, TouchAction.rotateIndex);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_graphicRaycaster(IntPtr L)
	{
		// obj is declared outside the try so the catch can tell whether the receiver itself was
		// missing.
		object obj = null;

		try
		{
			// Slot 1 holds the receiver for instance members; if it is nil, the cast gives null
			// and reading the property throws, which the catch reports as an index on nil.
			obj = ToLua.ToObject(L, 1);
			TouchAction touchAction = (TouchAction)obj;
			UnityEngine.UI.GraphicRaycaster graphicRaycaster = touchAction.graphicRaycaster;
			ToLua.Push(L, graphicRaycaster);
			return 1;
		}
		catch (Exception e)
		{
			// When obj is null, the exception text is replaced with a Lua-style nil-index message;
			// otherwise the exception's own message is passed through.
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index graphicRaycaster on a nil value" : e.Message);
		}
	}
	
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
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
	
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_moveMode(IntPtr L)
	{
		// Assignment from Lua puts the new value in slot 2, even for static members where slot 1
		// is not read.
		try
		{
			// CheckObject raises a Lua error if slot 2 is not a MoveMode, so the field keeps its
			// old value.
			MoveMode moveMode = (MoveMode)ToLua.CheckObject(L, 2, typeof(MoveMode));
			TouchAction.moveMode = moveMode;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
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
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_tarVect(IntPtr L)
	{
		try
		{
			float tarVect = (float)LuaDLL.luaL_checknumber(L, 2);
			TouchAction.tarVect = tarVect;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_targetObj(IntPtr L)
	{
		try
		{
			// CheckUnityObject both type-checks slot 2 as a GameObject and casts it before it is
			// stored in the static targetObj.
			UnityEngine.GameObject targetObj = (UnityEngine.GameObject)ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.GameObject));
			TouchAction.targetObj = targetObj;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_rotateIndex(IntPtr L)
	{
		try
		{
			// The Lua number is truncated toward zero by the int cast, so assigning 2.7 stores 2
			// and -1.5 stores -1.
			int rotateIndex = (int)LuaDLL.luaL_checknumber(L, 2);
			TouchAction.rotateIndex = rotateIndex;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_graphicRaycaster(IntPtr L)
	{
		object obj = null;

		try
		{
			// The receiver is read before the value; if it is nil, the catch reports a nil index
			// instead of a type error for the value.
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
	
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_eventSystem(IntPtr L)
	{
		object obj = null;

		try
		{
			// Same order as set_graphicRaycaster: receiver from slot 1, then the value from slot
			// 2, checked as an EventSystem.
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
