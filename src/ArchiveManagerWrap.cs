/*
 * Exposes ArchiveManager to Lua scripts through ToLua bindings. Register declares the class with
 * MSingleton<ArchiveManager> as its base and maps each Lua name to one of the static callbacks
 * here. Each callback reads its arguments from the Lua stack, with the instance at index 1, and
 * calls the matching member. It then pushes any result and returns how many values it pushed.
 * Exceptions are caught and passed to toluaL_exception, so a failure reaches the script as a Lua
 * error instead of escaping into native code.
 */
using System;
using LuaInterface;
using UnityEngine;

public class ArchiveManagerWrap
{
	/// <summary>
	/// Every RegFunction and RegVar call must sit between BeginClass and EndClass, because they
	/// attach to the class opened by BeginClass.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(ArchiveManager), typeof(MSingleton<ArchiveManager>));
		L.RegFunction("WriteArchiveInfo", WriteArchiveInfo);
		L.RegFunction("DeleteArchiveInfo", DeleteArchiveInfo);
		L.RegFunction("DeleteArchivaAndFile", DeleteArchivaAndFile);
		L.RegFunction("ReadArchiveInfo", ReadArchiveInfo);
		L.RegFunction("DestroyOBJ", DestroyOBJ);
		L.RegFunction("PreviousPage", PreviousPage);
		L.RegFunction("NextPage", NextPage);
		// Lua's __eq metamethod is routed to op_Equality, so comparing two wrapped objects with ==
		// in a script uses Unity's equality instead of raw reference identity.
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", ToLua.op_ToString);
		// Each field gets a getter and a setter, so scripts can both read and assign it as if it
		// were a plain table field.
		L.RegVar("NUMBER_OF_COLUMNS", get_NUMBER_OF_COLUMNS, set_NUMBER_OF_COLUMNS);
		L.RegVar("showPanel", get_showPanel, set_showPanel);
		L.RegVar("currentOBJ", get_currentOBJ, set_currentOBJ);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int WriteArchiveInfo(IntPtr L)
	{
		try
		{
			// The count includes the instance at index 1, so scripts must call this with colon
			// syntax, for example mgr:WriteArchiveInfo(name, file).
			ToLua.CheckArgsCount(L, 3);
			ArchiveManager archiveManager = (ArchiveManager)ToLua.CheckObject(L, 1, typeof(ArchiveManager));
			string name = ToLua.CheckString(L, 2);
			string file = ToLua.CheckString(L, 3);
			archiveManager.WriteArchiveInfo(name, file);
			return 0;
		}
		catch (Exception e)
		{
			// The returned value is whatever toluaL_exception gives back; nothing after it in the
			// callback runs.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DeleteArchiveInfo(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ArchiveManager archiveManager = (ArchiveManager)ToLua.CheckObject(L, 1, typeof(ArchiveManager));
			string name = ToLua.CheckString(L, 2);
			archiveManager.DeleteArchiveInfo(name);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DeleteArchivaAndFile(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ArchiveManager archiveManager = (ArchiveManager)ToLua.CheckObject(L, 1, typeof(ArchiveManager));
			string name = ToLua.CheckString(L, 2);
			archiveManager.DeleteArchivaAndFile(name);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ReadArchiveInfo(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			ArchiveManager archiveManager = (ArchiveManager)ToLua.CheckObject(L, 1, typeof(ArchiveManager));
			// luaL_checknumber yields a double, and the int cast truncates toward zero, so 2.9
			// becomes 2 and -1.5 becomes -1 before reaching ReadArchiveInfo.
			int index = (int)LuaDLL.luaL_checknumber(L, 2);
			int year = (int)LuaDLL.luaL_checknumber(L, 3);
			archiveManager.ReadArchiveInfo(index, year);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DestroyOBJ(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ArchiveManager archiveManager = (ArchiveManager)ToLua.CheckObject(L, 1, typeof(ArchiveManager));
			archiveManager.DestroyOBJ();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PreviousPage(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ArchiveManager archiveManager = (ArchiveManager)ToLua.CheckObject(L, 1, typeof(ArchiveManager));
			archiveManager.PreviousPage();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int NextPage(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ArchiveManager archiveManager = (ArchiveManager)ToLua.CheckObject(L, 1, typeof(ArchiveManager));
			archiveManager.NextPage();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int op_Equality(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			// ToObject does no type check here, so an argument that is not a UnityEngine.Object
			// fails at this cast and is reported as a Lua error.
			UnityEngine.Object obj = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object obj2 = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// This uses UnityEngine.Object's overloaded ==, under which a destroyed object
			// compares equal to null.
			bool b = obj == obj2;
			LuaDLL.lua_pushboolean(L, b);
			// Returning 1 tells Lua that one value, the pushed boolean, is the result.
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_NUMBER_OF_COLUMNS(IntPtr L)
	{
		// o is declared outside the try block so the catch block can tell a nil receiver from
		// other failures.
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			ArchiveManager archiveManager = (ArchiveManager)o;
			int numberOfColumns = archiveManager.NUMBER_OF_COLUMNS;
			LuaDLL.lua_pushinteger(L, numberOfColumns);
			return 1;
		}
		catch (Exception e)
		{
			// If the receiver was nil, o stays null and the member access throws, so the script
			// sees the "attempt to index" message instead of a null-reference message. A non-null
			// object of the wrong type fails the cast and keeps the exception's own message.
			return LuaDLL.toluaL_exception(L, e, (o != null) ? e.Message : "attempt to index NUMBER_OF_COLUMNS on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_showPanel(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			ArchiveManager archiveManager = (ArchiveManager)o;
			GameObject obj = archiveManager.showPanel;
			ToLua.Push(L, obj);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (o != null) ? e.Message : "attempt to index showPanel on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_currentOBJ(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			ArchiveManager archiveManager = (ArchiveManager)o;
			string currentOBJ = archiveManager.currentOBJ;
			LuaDLL.lua_pushstring(L, currentOBJ);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (o != null) ? e.Message : "attempt to index currentOBJ on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_NUMBER_OF_COLUMNS(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			ArchiveManager archiveManager = (ArchiveManager)obj;
			// The same truncating cast applies, so assigning 3.7 from Lua stores 3.
			int numberOfColumns = (int)LuaDLL.luaL_checknumber(L, 2);
			archiveManager.NUMBER_OF_COLUMNS = numberOfColumns;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index NUMBER_OF_COLUMNS on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_showPanel(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			ArchiveManager archiveManager = (ArchiveManager)obj;
			// CheckUnityObject verifies that argument 2 is a GameObject before assigning it, so a
			// value of another type raises a Lua error and leaves showPanel unchanged.
			GameObject showPanel = (GameObject)ToLua.CheckUnityObject(L, 2, typeof(GameObject));
			archiveManager.showPanel = showPanel;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index showPanel on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_currentOBJ(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			ArchiveManager archiveManager = (ArchiveManager)obj;
			// CheckString validates argument 2 before the field is written, so a failed check
			// leaves currentOBJ unchanged.
			string currentOBJ = ToLua.CheckString(L, 2);
			archiveManager.currentOBJ = currentOBJ;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index currentOBJ on a nil value");
		}
	}
}
