using LuaInterface;

/// <summary>
/// Registers every wrap in the given state. A base class goes before the classes deriving from
/// it, so they find its members.
/// </summary>
public static class LuaBinder
{
	public static void Bind(LuaState L)
	{
		L.BeginModule(null);
		MSingleton_ArchiveManagerWrap.Register(L);
		ArchiveManagerWrap.Register(L);
		ColliderDetectionWrap.Register(L);
		TouchActionWrap.Register(L);
		TouchConditionWrap.Register(L);
		MoveModeWrap.Register(L);
		L.EndModule();
	}
}
