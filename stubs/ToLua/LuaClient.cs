// Stands in for ToLua's LuaClient: the MonoBehaviour that owns the game's main Lua state, starts
// it and runs Lua/Main.lua from the output folder.
using System;
using System.IO;
using UnityEngine;

namespace LuaInterface
{
	public class LuaClient : MonoBehaviour
	{
		public static LuaClient Instance { get; protected set; }

		protected LuaState luaState = null;

		/// <summary>
		/// The running client's state, null when none has started.
		/// </summary>
		public static LuaState GetMainState()
		{
			return Instance != null ? Instance.luaState : null;
		}

		/// <summary>
		/// In Start, not Awake, so a client the scene holds disabled starts only once enabled.
		/// </summary>
		protected virtual void Start()
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Lua");
			luaState = new LuaState();
			Instance = this;
			Bind();
			try
			{
				luaState.AddSearchPath(folder);
				luaState.DoFile(Path.Combine(folder, "Main.lua"));
				LuaFunction main = luaState.GetFunction("Main");
				if (main != null)
				{
					main.Call();
				}
			}
			catch (LuaException e)
			{
				Debug.LogError(e.Message);
			}
		}

		/// <summary>
		/// Registers the C# types Lua sees; runs before Main.lua.
		/// </summary>
		protected virtual void Bind()
		{
		}

		protected virtual void OnDestroy()
		{
			if (luaState != null)
			{
				luaState.Dispose();
				luaState = null;
			}
			if (ReferenceEquals(Instance, this))
			{
				Instance = null;
			}
		}
	}
}
