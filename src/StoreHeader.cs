/*
 * Store header bar that switches between the store tabs through ShellManager and draws the help
 * indicators for them. Init creates three indicators at fixed anchors, and Update checks every
 * frame which help the user needs and which menu is active, showing at most one draft pick
 * indicator and keeping the others hidden. The players tab has a subheader whose highlight follows
 * currentPlayersSubheader, 0 for draft picks and 1 for free agents. Leaving the store shows an ad
 * placement when the user has never monetized or in a debug build.
 */
using UnityEngine;

public class StoreHeader : ShellHeader
{
    public Transform StoreHeaderDraftPicksLocation;
    public Transform StoreHeaderFranchisePlayersLocation;
    public Transform StoreHeaderSubmenuDraftPicksLocation;

	private GameObject helpItemDraftPicks;
	private GameObject helpItemFranchisePlayers;
	private GameObject helpItemSubmenuDraftPicks;

    public override void Init()
    {
        base.Init();

		helpItemDraftPicks = ShellManager.Instance.SetupHelpItem(StoreHeaderDraftPicksLocation);
		helpItemFranchisePlayers = ShellManager.Instance.SetupHelpItem(StoreHeaderFranchisePlayersLocation);
		helpItemSubmenuDraftPicks = ShellManager.Instance.SetupHelpItem(StoreHeaderSubmenuDraftPicksLocation);

    }

    public override void OnEnter()
	{
	    base.OnEnter();

		// Every entry resets the players subheader to draft picks.
		currentPlayersSubheader = 0;
	}

    public override void OnExit()
    {
        base.OnExit();
        // The ad is shown only when HasMonetizedCount is 0 or the build is a debug build.
        if (AppManager.Instance.StorageManager.UserData.HasMonetizedCount == 0 || ADebug.IsBuildDebug())
        {
            AAds_Wrapper.Instance.ShowPlacementAd("store_close");
        }
    }

    public void Update()
	{
		// Draft pick help comes first: when it is needed the franchise indicator is always hidden,
		// even if franchise help is needed too.
		bool dpHelp = AppManager.Instance.StorageManager.UserData.DoesUserNeedDraftPickHelp();
		bool fpHelp = AppManager.Instance.StorageManager.UserData.DoesUserNeedFranchisePlayerHelp();
		if (dpHelp)
		{
			// don't show the draft picks help over top of the draft picks menu or the free agents menu, which inherits from the draft picks menu
			if (ShellManager.Instance.IsActiveMenuDraftPicksMenu() || ShellManager.Instance.IsActiveMenuFreeAgentsMenu())
			{
				if (helpItemDraftPicks != null)
				{
					helpItemDraftPicks.SetActive(false);
				}
				
				// On the free agents menu the submenu indicator is shown instead of the tab
				// indicator; on the draft picks menu both are hidden.
				if (ShellManager.Instance.IsActiveMenuFreeAgentsMenu())
				{
					if (helpItemSubmenuDraftPicks != null)
					{
						helpItemSubmenuDraftPicks.SetActive(true);
					}
				}
				else if (helpItemSubmenuDraftPicks != null)
				{
					helpItemSubmenuDraftPicks.SetActive(false);
				}
			}
			else
			{
				if (helpItemDraftPicks != null)
				{
					helpItemDraftPicks.SetActive(true);
				}

				if (helpItemSubmenuDraftPicks != null)
				{
					helpItemSubmenuDraftPicks.SetActive(false);
				}
			}
			
			if (helpItemFranchisePlayers != null)
			{
				helpItemFranchisePlayers.SetActive(false);
			}
		}
		else if(fpHelp)
		{
            // don't show the franchise players help over top of the franchise players menu
            if (ShellManager.Instance.IsActiveMenuFranchisePlayersMenu())
            {
                if (helpItemFranchisePlayers != null)
                {
                    helpItemFranchisePlayers.SetActive(false);
                }
            }
            else
            {
                if (helpItemFranchisePlayers != null)
                {
                    helpItemFranchisePlayers.SetActive(true);
                }
            }
			
			if (helpItemDraftPicks != null)
			{
				helpItemDraftPicks.SetActive(false);
			}
			
			if (helpItemSubmenuDraftPicks != null)
			{
				helpItemSubmenuDraftPicks.SetActive(false);
			}
		}		
		else
		{
			if (helpItemDraftPicks != null)
			{
				helpItemDraftPicks.SetActive(false);
			}
			if (helpItemFranchisePlayers != null)
			{
				helpItemFranchisePlayers.SetActive(false);
			}
			
			if (helpItemSubmenuDraftPicks != null)
			{
				helpItemSubmenuDraftPicks.SetActive(false);
			}
		}
	}

    /// <summary>
    /// Opens whichever players subpage was chosen last: 0 opens draft picks, any other value opens
    /// free agents.
    /// </summary>
    private void PlayersAction()
    {
		if (currentPlayersSubheader == 0)
		{
			ShellManager.Instance.DraftPicksPressed();
		}
		else
		{
			ShellManager.Instance.FreeAgentsPressed();
		}
    }

	private void DraftPicksAction()
	{
		ShellManager.Instance.DraftPicksPressed();
		currentPlayersSubheader = 0;
		UpdateSubheader();
	}
	
    private void UpgradesAction()
    {
        ShellManager.Instance.StoreUpgradesPressed();
    }

    private void UniformsAction()
    {
        ShellManager.Instance.StoreUniformsPressed();
    }

    private void ConsumablesAction()
    {
        ShellManager.Instance.ConsumablesPressed();
    }

    private void FranchiseAction()
    {
        ShellManager.Instance.FranchisePressed();
    }

    private void FreeAgentsAction()
    {
        ShellManager.Instance.FreeAgentsPressed();
		currentPlayersSubheader = 1;
		UpdateSubheader();
    }

    public override void SetActiveTabIndex(int index)
    {
        base.SetActiveTabIndex(index);
	
		// Tab 0 is the players tab, the only tab with a subheader; the subheader is hidden for
		// every other tab.
		if (index == 0) // players
		{
			if (PlayersSubheader != null)
			{
				PlayersSubheader.SetActive(true);
			}
			UpdateSubheader();
		}
		else
		{
			if (PlayersSubheader != null)
			{
				PlayersSubheader.SetActive(false);
			}
		}
    }
	
	public GameObject PlayersSubheader;
	public GameObject[] PlayersSubheaderForegrounds;

	private int currentPlayersSubheader;
	
	/// <summary>
	/// Hides every foreground and then shows the one for currentPlayersSubheader; an out-of-range
	/// value leaves all of them hidden.
	/// </summary>
	private void UpdateSubheader()
	{
		foreach (GameObject a in PlayersSubheaderForegrounds)
		{
			a.SetActive(false);
		}

		if (currentPlayersSubheader >= 0 && currentPlayersSubheader < PlayersSubheaderForegrounds.Length)
		{
			PlayersSubheaderForegrounds[currentPlayersSubheader].SetActive(true);
		}
	}
}
