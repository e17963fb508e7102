using System;
using LuaInterface;

public class MSingleton_ArchiveManagerWrap
{
	/// <summary>
	/// Registers MSingleton&lt;ArchiveManager&gt;, the base ArchiveManagerWrap names, so scripts reach
	/// the archive through ArchiveManager.Instance. It must be registered before ArchiveManager.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(MSingleton<ArchiveManager>), typeof(UnityEngine.MonoBehaviour), "MSingleton_ArchiveManager");
		L.RegVar("Instance", get_Instance, null);
		L.EndClass();
	}

	/// <summary>
	/// A static var: the self argument is ignored. Reading it makes the archive when the scene
	/// has none.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Instance(IntPtr L)
	{
		try
		{
			ToLua.Push(L, MSingleton<ArchiveManager>.Instance);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
