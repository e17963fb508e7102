// Stands in for ToLua's LuaState: one Lua 5.4 state (KeraLua) holding the class tables the wraps
// register, the C# objects pushed to Lua, and the calls C# makes into Lua.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using KeraLua;
using NativeFunction = KeraLua.LuaFunction;

namespace LuaInterface
{
	public class LuaState : IDisposable
	{
		// Run once per state. A C# function reaches Lua through a thunk that returns a status before
		// its results; wrap() raises a false status as a Lua error in Lua, where pcall can catch it.
		// A class table is the metatable of its objects; a name is looked up in the table, then in
		// its getters, then in its base; setters likewise. Static vars go through the class table.
		private const string Boot = @"
local free, same, show, log = ...
local function check(ok, ...)
	if ok then return ... end
	error((...), 2)
end
local function wrap(f)
	return function(...) return check(f(...)) end
end
local function find(T, self, k)
	while T do
		local v = rawget(T, k)
		if v ~= nil then return v end
		local get = T['.get'][k]
		if get then return get(self) end
		T = rawget(T, '.base')
	end
end
local function assign(T, self, k, v)
	local C = T
	while C do
		local set = C['.set'][k]
		if set then return set(self, v) end
		C = rawget(C, '.base')
	end
	error(T.__name .. '.' .. tostring(k) .. ' does not exist or cannot be set', 2)
end
same, show, log = wrap(same), wrap(show), wrap(log)
local function newclass(name, base)
	local T = {__name = name, __gc = free, __eq = same, __tostring = show, ['.base'] = base, ['.get'] = {}, ['.set'] = {}, ['.cs'] = true}
	T.__index = function(self, k) return find(T, self, k) end
	T.__newindex = function(self, k, v) return assign(T, self, k, v) end
	return setmetatable(T, {__index = function(_, k) return find(T, nil, k) end,
		__newindex = function(_, k, v) return assign(T, nil, k, v) end})
end
function print(...)
	local t = table.pack(...)
	for i = 1, t.n do t[i] = tostring(t[i]) end
	log(table.concat(t, '\t', 1, t.n))
end
return wrap, newclass, function(m) return debug.traceback(tostring(m), 2) end
";

		// The states by main thread, so that static calls given only a lua_State find theirs. A
		// state stays here until disposed, so its callbacks are never collected under Lua.
		private static readonly Dictionary<IntPtr, LuaState> states = new Dictionary<IntPtr, LuaState>();

		private Lua lua;
		private IntPtr handle;
		private readonly List<NativeFunction> callbacks = new List<NativeFunction>();
		private readonly Dictionary<int, object> objects = new Dictionary<int, object>();
		private readonly Dictionary<Type, int> classes = new Dictionary<Type, int>();
		private int lastId;
		private int wrapRef;
		private int newClassRef;
		private int traceRef;
		private int objectRef;

		public LuaState()
		{
			lua = new Lua(true);
			lua.Encoding = System.Text.Encoding.UTF8;
			handle = lua.Handle;
			states[handle] = this;
			lua.LoadString(Boot, "=tolua");
			NativeFunction free = FreeObject;
			callbacks.Add(free);
			lua.PushCFunction(free);
			PushFunction(Same);
			PushFunction(ToLua.op_ToString);
			PushFunction(Log);
			if (lua.PCall(4, 3, 0) != LuaStatus.OK)
			{
				throw new LuaException(lua.ToString(-1, false));
			}
			traceRef = lua.Ref(LuaRegistry.Index);
			newClassRef = lua.Ref(LuaRegistry.Index);
			wrapRef = lua.Ref(LuaRegistry.Index);
			NewClass("object", 0);
			objectRef = lua.Ref(LuaRegistry.Index);
		}

		/// <summary>
		/// Only the global module (null) is known: class tables are globals.
		/// </summary>
		public void BeginModule(string name)
		{
			if (name != null)
			{
				throw new NotSupportedException("module " + name);
			}
		}

		public void EndModule()
		{
		}

		/// <summary>
		/// Makes the global class table of t (named after t unless a name is given), linked to the
		/// nearest registered type among baseType and its bases. Registrations until EndClass go
		/// into it.
		/// </summary>
		public void BeginClass(Type t, Type baseType, string name = null)
		{
			name = name ?? t.Name;
			NewClass(name, baseType == null ? 0 : FindClass(baseType));
			lua.PushCopy(-1);
			classes[t] = lua.Ref(LuaRegistry.Index);
			lua.PushGlobalTable();
			lua.PushString(name);
			lua.PushCopy(-3);
			lua.RawSet(-3);
			lua.Pop(1);
		}

		public void EndClass()
		{
			lua.Pop(1);
		}

		public void BeginEnum(Type t)
		{
			BeginClass(t, null);
		}

		public void EndEnum()
		{
			EndClass();
		}

		public void RegFunction(string name, LuaCSFunction func)
		{
			lua.PushString(name);
			PushWrapped(func);
			lua.RawSet(-3);
		}

		public void RegVar(string name, LuaCSFunction get, LuaCSFunction set)
		{
			SetAccessor(".get", name, get);
			SetAccessor(".set", name, set);
		}

		/// <summary>
		/// Puts dir + "/?.lua" first in package.path, for require.
		/// </summary>
		public void AddSearchPath(string dir)
		{
			Execute(lua.LoadString("local dir = ...; package.path = dir .. '/?.lua;' .. package.path", "=AddSearchPath"), dir);
		}

		public void DoFile(string fileName)
		{
			Execute(lua.LoadFile(fileName));
		}

		public void DoString(string chunk, string chunkName = "LuaState.DoString")
		{
			Execute(lua.LoadString(chunk, chunkName));
		}

		/// <summary>
		/// The function at a dotted global path such as "VuforiaUtil.OnTrackingLost", or null
		/// (logged when beLogMiss) when there is none. Each call looks the path up again.
		/// </summary>
		public LuaFunction GetFunction(string name, bool beLogMiss = true)
		{
			bool found = PushPath(name);
			lua.Pop(1);
			if (!found && beLogMiss)
			{
				UnityEngine.Debug.LogWarning("Lua function " + name + " does not exist");
			}
			return found ? new LuaFunction(this, name) : null;
		}

		public void Dispose()
		{
			if (lua == null)
			{
				return;
			}
			Lua closing = lua;
			lua = null;
			closing.Dispose();
			states.Remove(handle);
			objects.Clear();
			classes.Clear();
			callbacks.Clear();
		}

		internal static LuaState Get(IntPtr L)
		{
			LuaState state;
			states.TryGetValue(Lua.FromIntPtr(L).MainThread.Handle, out state);
			return state;
		}

		internal object[] Call(string name, object[] args)
		{
			if (lua == null)
			{
				throw new LuaException("the Lua state is disposed");
			}
			args = args ?? new object[0];
			int top = lua.GetTop();
			lua.CheckStack(args.Length + 2);
			lua.RawGetInteger(LuaRegistry.Index, traceRef);
			if (!PushPath(name))
			{
				Fail(top, "Lua function " + name + " does not exist");
			}
			foreach (object arg in args)
			{
				ToLua.Push(handle, arg);
			}
			if (lua.PCall(args.Length, -1, top + 1) != LuaStatus.OK)
			{
				Fail(top, lua.ToString(-1, false));
			}
			object[] results = new object[lua.GetTop() - top - 1];
			for (int i = 0; i < results.Length; i++)
			{
				results[i] = ToLua.ToObject(handle, top + 2 + i);
			}
			lua.SetTop(top);
			return results;
		}

		internal void PushObject(Lua l, object o)
		{
			int id = ++lastId;
			objects[id] = o;
			Marshal.WriteInt32(l.NewUserData(sizeof(int)), id);
			int meta = FindClass(o.GetType());
			l.RawGetInteger(LuaRegistry.Index, meta != 0 ? meta : objectRef);
			l.SetMetaTable(-2);
		}

		/// <summary>
		/// The C# object behind a userdata this state made, else null.
		/// </summary>
		internal object GetObject(Lua l, int index)
		{
			if (l.Type(index) != LuaType.UserData || !l.GetMetaTable(index))
			{
				return null;
			}
			l.PushString(".cs");
			bool ours = l.RawGet(-2) == LuaType.Boolean;
			l.Pop(2);
			object o = null;
			if (ours)
			{
				objects.TryGetValue(Marshal.ReadInt32(l.ToUserData(index)), out o);
			}
			return o;
		}

		private int FindClass(Type t)
		{
			int reference;
			for (; t != null; t = t.BaseType)
			{
				if (classes.TryGetValue(t, out reference))
				{
					return reference;
				}
			}
			return 0;
		}

		private void NewClass(string name, int baseRef)
		{
			lua.RawGetInteger(LuaRegistry.Index, newClassRef);
			lua.PushString(name);
			if (baseRef != 0)
			{
				lua.RawGetInteger(LuaRegistry.Index, baseRef);
			}
			else
			{
				lua.PushNil();
			}
			lua.PCall(2, 1, 0);
		}

		private void SetAccessor(string table, string name, LuaCSFunction func)
		{
			if (func == null)
			{
				return;
			}
			lua.PushString(table);
			lua.RawGet(-2);
			lua.PushString(name);
			PushWrapped(func);
			lua.RawSet(-3);
			lua.Pop(1);
		}

		private void PushWrapped(LuaCSFunction func)
		{
			lua.RawGetInteger(LuaRegistry.Index, wrapRef);
			PushFunction(func);
			lua.PCall(1, 1, 0);
		}

		/// <summary>
		/// Pushes the thunk of func: it runs func, catches what it throws, and returns true and the
		/// results, or false and the message func (or toluaL_exception) left on top.
		/// </summary>
		private void PushFunction(LuaCSFunction func)
		{
			NativeFunction thunk = L =>
			{
				Lua l = Lua.FromIntPtr(L);
				int n;
				try
				{
					n = func(L);
				}
				catch (Exception e)
				{
					n = LuaDLL.toluaL_exception(L, e);
				}
				if (n < 0)
				{
					l.PushBoolean(false);
					l.Insert(-2);
					return 2;
				}
				l.PushBoolean(true);
				l.Insert(-n - 1);
				return n + 1;
			};
			callbacks.Add(thunk);
			lua.PushCFunction(thunk);
		}

		private void Execute(LuaStatus loaded, params string[] args)
		{
			int top = lua.GetTop() - 1;
			lua.RawGetInteger(LuaRegistry.Index, traceRef);
			lua.Insert(-2);
			foreach (string arg in args)
			{
				lua.PushString(arg);
			}
			if (loaded != LuaStatus.OK || lua.PCall(args.Length, 0, top + 1) != LuaStatus.OK)
			{
				Fail(top, lua.ToString(-1, false));
			}
			lua.SetTop(top);
		}

		/// <summary>
		/// Pushes the value at a dotted global path, read raw (no metamethods); true for a function.
		/// </summary>
		private bool PushPath(string name)
		{
			lua.PushGlobalTable();
			foreach (string part in name.Split('.'))
			{
				if (lua.Type(-1) != LuaType.Table)
				{
					lua.Pop(1);
					lua.PushNil();
					return false;
				}
				lua.PushString(part);
				lua.RawGet(-2);
				lua.Remove(-2);
			}
			return lua.Type(-1) == LuaType.Function;
		}

		private void Fail(int top, string message)
		{
			lua.SetTop(top);
			throw new LuaException(message ?? "Lua error");
		}

		private int FreeObject(IntPtr L)
		{
			Lua l = Lua.FromIntPtr(L);
			IntPtr p = l == null ? IntPtr.Zero : l.ToUserData(1);
			if (p != IntPtr.Zero)
			{
				objects.Remove(Marshal.ReadInt32(p));
			}
			return 0;
		}

		private static int Same(IntPtr L)
		{
			LuaDLL.lua_pushboolean(L, Equals(ToLua.ToObject(L, 1), ToLua.ToObject(L, 2)));
			return 1;
		}

		private static int Log(IntPtr L)
		{
			UnityEngine.Debug.Log(Lua.FromIntPtr(L).ToString(1, false));
			return 0;
		}
	}
}
