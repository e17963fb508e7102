using LuaInterface;

/// <summary>
/// The game's Lua client. The scene holds it disabled until ShowLogo enables it; it then starts
/// the Lua layer with the game's wraps registered.
/// </summary>
public class Launcher : LuaClient
{
	protected override void Bind()
	{
		base.Bind();
		LuaBinder.Bind(luaState);
	}
}
