// Stands in for the maker's Android utilities: names need no fixing here; no queries or updates to handle.
public class CustomAndroidUtils
{
	public static CustomAndroidUtils Instance = new CustomAndroidUtils();

	public string HashNameFix(string name)
	{
		return name;
	}

	public void SendQueries()
	{
	}

	public void HandleUpdates()
	{
	}
}
