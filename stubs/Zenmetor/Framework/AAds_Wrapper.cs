// Stands in for the maker's ads plug-in wrapper: no ads, no offer wall, no rewards.
public class AAds_Wrapper
{
	public static AAds_Wrapper Instance = new AAds_Wrapper();

	public bool OfferWall { get; set; }
	public bool UnclaimedRewards { get; set; }

	public void ShowPlacementAd(string placement)
	{
	}

	public void ClaimRewards()
	{
		UnclaimedRewards = false;
	}

	public void LaunchFreeCredits()
	{
	}

	public void LaunchGifting()
	{
	}
}
