// Stands in for the maker's local-notification plug-in wrapper: there are no notifications to clear.
public class ANM_Wrapper
{
	public static ANM_Wrapper Instance = new ANM_Wrapper();

	public void ClearActive()
	{
	}

	public void ClearScheduled()
	{
	}
}
