// Stands in for ToLua's LuaFunction: a Lua function held from C#, here by its global path.
namespace LuaInterface
{
	public class LuaFunction
	{
		private readonly LuaState state;
		private readonly string name;

		internal LuaFunction(LuaState state, string name)
		{
			this.state = state;
			this.name = name;
		}

		/// <summary>
		/// Calls the function in pcall with the arguments pushed as ToLua.Push does and returns
		/// its results. A Lua error becomes a LuaException carrying the message and traceback.
		/// </summary>
		public object[] Call(params object[] args)
		{
			return state.Call(name, args);
		}
	}
}
