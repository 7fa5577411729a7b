// Stands in for the maker's debug helper: a release build; logs go to the engine log.
public static class ADebug
{
	public static bool IsBuildDebug()
	{
		return false;
	}

	public static void Log(string message)
	{
		UnityEngine.Debug.Log(message);
	}
}
