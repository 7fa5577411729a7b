/*
 * Drives a debug dialog that shows build, player, endpoint and A/B test details and lets a tester
 * change the stored division rank, grant a draft pick, reset stats and progression, or force every
 * active A/B test into one group. Init fills the rank list and labels from AppManager's storage
 * and then spawns the cheats panel. The button handlers write user data through StorageManager and
 * chain saves through callbacks. When they finish, they dismiss the controller and refresh the
 * shell.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// debug dialog controller.
/// </summary>
public class DebugDialog : UIDialog
{
    /// <summary>
    /// Instantiated once per row by AddUserItem. It must carry a UIButtonMessageWithParam
    /// component; a DebugUserItem component is optional.
    /// </summary>
    public GameObject UserPrefab;
    /// <summary>
    /// Its options are division names, not ranks. ApplyAction maps the selected name back to a rank
    /// with getByName.
    /// </summary>
    public UIPopupList DivisionRanks;
    public UIVTable UsersTable;
    public UILabel BuildTag;
    public UILabel PlayerID;
    public UILabel TelbetoEnv;
    public UILabel CGSID;
    /// <summary>
    /// After Init, it shows one letter per active test, separated by commas. After APressed or
    /// BPressed, it shows a letter followed by " All".
    /// </summary>
    public UILabel ABLabel;

    /// <summary>
    /// Holds the instance that InitAndroidCheatsButton creates from the Resources asset, replacing
    /// anything assigned before.
    /// </summary>
    public GameObject AndroidCheatsPrefab;

    /// <summary>
    /// Must run after the configuration and user data are loaded. Each call creates another cheats
    /// panel.
    /// </summary>
    public void Init()
    {
        List<String> names = new List<String>();
        foreach (ProgressionDivision division in AppManager.Instance.StorageManager.Configuration.ProgressionDivisions.Items)
        {
			names.Add(division.Name);
        }
        // The list order follows the order of ProgressionDivisions.Items.
        DivisionRanks.items = names;

        // The result of getByRank is used directly, so the user's stored rank must exist in the
        // configuration.
        ProgressionDivision currentProgressionDivision = AppManager.Instance.StorageManager.Configuration.ProgressionDivisions.getByRank(AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank);
        DivisionRanks.selection = currentProgressionDivision.Name;

        //Set the Build Tag to the label
        if (BuildTag != null)
        {
            BuildTag.text = Zenmetor.UnityBuildSystem.BuildInfo.buildTag;
        }

        //Set the player id to the label
        if (PlayerID != null)
        {
            PlayerID.text = AppManager.Instance.StorageManager.UserData.ID;
        }

        //Set the telbeto env to the label
        if (TelbetoEnv != null)
        {
            TelbetoEnv.text = AppManager.Instance.TelbetoStatus.Endpoint.ToString();
        }

        //Set the CGS ID to the label
        if (CGSID != null)
        {
            CGSID.text = "NONE";
        }

        //Set the AB Test groups for the user
        if(ABLabel != null)
        {
            // Cleared first so the comma check below can tell whether any group has been appended
            // yet.
            ABLabel.text = string.Empty;
            if (AppManager.Instance.StorageManager.Configuration.ABTests != null && AppManager.Instance.StorageManager.Configuration.ABTests.Items != null)
            {
                for (int i = 0; i < AppManager.Instance.StorageManager.Configuration.ABTests.Items.Length; i++)
                {
                    ABTest abTest = AppManager.Instance.StorageManager.Configuration.ABTests.Items[i];
                    if (abTest.Active)
                    {
                        if(ABLabel.text != string.Empty)
                        {
                            ABLabel.text += ",";
                        }

                        // Only the first character of the group's enum name is kept. For example,
                        // two active tests with the groups Test and Control give "T,C".
                        ABLabel.text += AppManager.Instance.StorageManager.UserData.UserABTestGroups.Get(abTest.TestID).ToString()[0];
                    }
                }
            }
        }

        //On Android, add create cheat button
        InitAndroidCheatsButton();
    }

    void Update ()
    {
    }

    /// <summary>
    /// The row's button carries the user's ID as userParam and targets this dialog's object. The
    /// row is keyed in UsersTable by the same ID.
    /// </summary>
    private void AddUserItem(UserData user)
    {
        GameObject obj = (GameObject)GameObject.Instantiate(UserPrefab);
       
        if (obj != null)
        {
            DebugUserItem debugItem = obj.GetComponent<DebugUserItem>();
            UIButtonMessageWithParam but = obj.GetComponent<UIButtonMessageWithParam>();
            but.userParam = user.ID;
            but.target = this.gameObject;
            if (debugItem != null)
            {
                debugItem.Set(user.Name);
            }
            
            UsersTable.AddItem(obj, user.ID);

            this.SetForwardEventsTarget(obj, UsersTable.gameObject);
        }

    }

    /// <summary>
    /// The dismiss happens only when a controller is set, but RefreshAll runs either way.
    /// </summary>
    public void CloseAction()
    {
        if (controller)
        {
            controller.Dismiss();
        }
        ShellManager.Instance.RefreshAll();
    }

    /// <summary>
    /// The rank is written to memory before the save starts, and the dialog is dismissed without
    /// waiting for the save. OnSaveUserProgressionData dismisses again if a controller is still
    /// set.
    /// </summary>
    public void ApplyAction()
    {
        String selectedRank = DivisionRanks.selection;
        UnityEngine.Debug.Log("Changing user division rank to " + selectedRank);

        // The selection always matches a configured name, because Init filled the list from those
        // names.
        ProgressionDivision selectedProgressionDivision = AppManager.Instance.StorageManager.Configuration.ProgressionDivisions.getByName(selectedRank);
        AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank = selectedProgressionDivision.RankID;

        AppManager.Instance.StorageManager.SaveUserProgressionData(OnSaveUserProgressionData);

        if (controller)
        {
            controller.Dismiss();
        }
        ShellManager.Instance.RefreshAll();
    }

    /// <summary>
    /// Closes the dialog whether the save succeeded or failed.
    /// </summary>
    private void OnSaveUserProgressionData(bool success)
    {
        if (controller)
        {
            controller.Dismiss();
        }
    }

    public void SelectUser(System.Object param)
    {
    }

    //--------------------Draftpick Debug---------------------
    public void AddDraftpickPressed()
    {
        // Looks up the draft pick with ID "SecondRoundDraftPick" in the configuration and adds it
        // to the user's owned picks.
        AppManager.Instance.StorageManager.AddDraftPickToOwned(AppManager.Instance.StorageManager.Configuration.DraftPicks.FindByID("SecondRoundDraftPick"), null);
    }
    
    /// <summary>
    /// Starts a two-step chain. Stats are replaced and saved first; on success, progression is
    /// replaced and saved. The progress indicator stays up across both saves.
    /// </summary>
    public void ResetPressed()
    {
        NetworkPopupsManager.Instance.ShowNetworkProgress();
        AppManager.Instance.StorageManager.UserData.UserStatData = new UserStatData();
        AppManager.Instance.StorageManager.SaveUserStatsData(ResetStatsCompleted);
    }

    private void ResetStatsCompleted(bool success)
    {
        if (success)
        {
            //Clear all progression data
            AppManager.Instance.StorageManager.UserData.UserProgressionData = new UserProgressionData();
            AppManager.Instance.StorageManager.SaveUserProgressionData(ResetProgressionCompleted);
        }
        else
        {
            NetworkPopupsManager.Instance.HideNetworkProgress();
            // Hiding first keeps show and hide paired, because the retry calls ResetPressed, which
            // shows the progress indicator again and rebuilds empty stats.
            NetworkPopupsManager.Instance.ShowNetworkRetry(ResetPressed);
        }
    }

    /// <summary>
    /// Runs on either outcome of the progression save. Setting the flag on StorageManager asks it
    /// for a refresh.
    /// </summary>
    private void ResetProgressionCompleted (bool success)
    {
        NetworkPopupsManager.Instance.HideNetworkProgress();
        AppManager.Instance.StorageManager.RefreshNeeded = true;
    }

    /// <summary>
    /// Puts the user in the Test group for every active test, so the label reads "T All". No save
    /// is made here; only the in-memory groups change.
    /// </summary>
    public void APressed()
    {
        if (AppManager.Instance.StorageManager.Configuration.ABTests != null && AppManager.Instance.StorageManager.Configuration.ABTests.Items != null)
        {
            for (int i = 0; i < AppManager.Instance.StorageManager.Configuration.ABTests.Items.Length; i++)
            {
                ABTest abTest = AppManager.Instance.StorageManager.Configuration.ABTests.Items[i];
                if (abTest.Active)
                {
                    AppManager.Instance.StorageManager.UserData.UserABTestGroups.Set(abTest.TestID, EABTestGroup.Test);
                }
            }
        }

        if (ABLabel != null)
        {
            ABLabel.text = EABTestGroup.Test.ToString()[0] + " All";
        }
    }

    /// <summary>
    /// Same as APressed, but with the Control group, so the label reads "C All".
    /// </summary>
    public void BPressed()
    {
        if(AppManager.Instance.StorageManager.Configuration.ABTests != null && AppManager.Instance.StorageManager.Configuration.ABTests.Items != null)
        {
            for (int i = 0; i < AppManager.Instance.StorageManager.Configuration.ABTests.Items.Length; i++)
            {
                ABTest abTest = AppManager.Instance.StorageManager.Configuration.ABTests.Items[i];
                if (abTest.Active)
                {
                    AppManager.Instance.StorageManager.UserData.UserABTestGroups.Set(abTest.TestID, EABTestGroup.Control);
                }
            }
        }

        if (ABLabel != null)
        {
            ABLabel.text = EABTestGroup.Control.ToString()[0] + " All";
        }
    }

    /// <summary>
    /// Loads the "Android/AndroidCheats" resource, parents it under the "AnchorTop" child, shifts
    /// it 500 units down and removes its UIPanel component. No platform check is made here, so it
    /// runs wherever Init runs.
    /// </summary>
    private void InitAndroidCheatsButton()
    {
        //Medium Hack
        Transform anchorTransfrom = this.transform.FindChild("AnchorTop");

        UIButtonMessage androidCheatsButton = null;
        AndroidCheatsPrefab = (GameObject)GameObject.Instantiate(Resources.Load("Android/AndroidCheats"));
        AndroidCheatsPrefab.name = "AndroidCheats";
        // Matching the dialog's layer lets the same camera draw the panel.
        AndroidCheatsPrefab.layer = this.gameObject.layer;
        AndroidCheatsPrefab.transform.parent = anchorTransfrom;
        AndroidCheatsPrefab.transform.position = anchorTransfrom.position;
        AndroidCheatsPrefab.transform.position += new Vector3(0, -500, 3);// z-3 is a hack because we are in an overlay but facebook is drawing above us, bring us up
        UIPanel editOverride = AndroidCheatsPrefab.GetComponent<UIPanel>();
        if (editOverride != null)
        {
            Destroy(editOverride);
        }

        AndroidCheats androidCheatsUI = AndroidCheatsPrefab.GetComponent<AndroidCheats>();
        // The cheats panel receives the same controller this dialog uses.
        androidCheatsUI.parentController = this.controller;
        AndroidCheatsPrefab.SetActive(true);
    }

}
