/*
 * Builds the scrolling about and credits list. Setup empties the table, adds one column and resets
 * the row counter, then calls the Add helpers in a fixed order. Each helper instantiates a prefab
 * row, fills it, inserts it at the next row index in column 0 keyed by the object's instance ID,
 * and advances the counter. Headers are added after the rows they head, so the calls run in
 * reverse of reading order, and the last row added is selected at the end, which the code treats
 * as the top.
 */
using UnityEngine;

public class DialogAbout : UIDialog
{
    /// <summary>
    /// Table holding every row; only column 0 is used.
    /// </summary>
    public UIXTable aboutCompleteInfo;

    public GameObject aboutHeaderItemPrefab;
    public GameObject aboutBodyItemPrefab;
    public GameObject aboutLinkItemPrefab;
    public GameObject aboutMLBPALogoItemPrefab;
    
    /// <summary>
    /// Index for the next inserted row, equal to the number of rows added since the last Setup.
    /// </summary>
    private int itemCount;
    
    /// <summary>
    /// Can be called again: Clear plus the counter reset rebuild the list from row 0 instead of
    /// appending to the old rows. The environment row appends the instance number straight after
    /// the endpoint only when it is above 1, so instance 3 adds "3" and instance 1 adds nothing.
    /// </summary>
    public void Setup()
    {
        aboutCompleteInfo.Clear();
        aboutCompleteInfo.AddColumn();
        itemCount = 0;

        string copyrightSymbol = "©";

        string strCreatedWithUnity = string.Format("Created with Unity. Portions of this program {0} 2005-2014 Unity Technologies.", copyrightSymbol);
        string strCopyright = string.Format("{0} 2014 Zenmetor Mobile Inc. All Rights Reserved.", copyrightSymbol);

        // Telbeto/Environment
        AddAboutBody("Environment: " + AppManager.Instance.TelbetoStatus.Endpoint + (AppManager.Instance.TelbetoStatus.InstanceNumber > 1 ? AppManager.Instance.TelbetoStatus.InstanceNumber.ToString() : string.Empty));

        // Device tier
        AddAboutBody("Android tier is: " + AndroidQualitySettings.Quality);

        // External Build
        AddAboutBody("Build tag: " + AJavaTools.Properties.GetBuildTag());

        // Version
        AddAboutBody(string.Format(Zenmetor.Localization.Strings.GetString("v{0}"), Config.VersionNumber ));

        // Assets version
        AddAboutBody(string.Format("Assets Version: {0}", AppManager.Instance.AssetBundlesTag));

        // Top of BUILD INFO page!
        AddAboutHeader("Build Info", false);        

        // blank lines
        AddAboutBody(string.Empty);
        // Two empty body rows act as spacing.
        AddAboutBody(string.Empty);

        // The link row receives whatever the localizer returns for this key, not the literal
        // directly.
        AddAboutLink(Zenmetor.Localization.Strings.GetString("http://www.zenmetor.example/attributions/#tapsportsbaseball"));

        // Added after the row it heads, in keeping with the reverse order.
        AddAboutHeader(Zenmetor.Localization.Strings.GetString("Licenses"));

        #region Licenses
        AddAboutBody(Zenmetor.Localization.Strings.GetString("Getty Images"));
        #endregion

        // Set receives false here; headers differ in this class only by whether they pass false or
        // keep the default true.
        AddAboutHeader(Zenmetor.Localization.Strings.GetString("Photo Credit"), false);

        #region Photos
        AddAboutBody(Zenmetor.Localization.Strings.GetString("Avery Quill"));

        AddAboutBody(Zenmetor.Localization.Strings.GetString("Bryn Halloway"));

        AddAboutBody(Zenmetor.Localization.Strings.GetString("Corin Vell"));

        AddAboutBody(Zenmetor.Localization.Strings.GetString("Dana Pritchwood"));

        AddAboutBody(Zenmetor.Localization.Strings.GetString("Elio Farrow"));

        AddAboutBody(Zenmetor.Localization.Strings.GetString("Fenna Marsh"));

        AddAboutBody(Zenmetor.Localization.Strings.GetString("Gideon Sallow"));
        
        AddAboutBody(Zenmetor.Localization.Strings.GetString("Hollis Vane"));

        AddAboutBody(Zenmetor.Localization.Strings.GetString("Ingrid Rowe"));

        AddAboutBody(Zenmetor.Localization.Strings.GetString("Jory Pellam"));
        
        AddAboutBody(Zenmetor.Localization.Strings.GetString("Kestrel Ames"));

        AddAboutBody(Zenmetor.Localization.Strings.GetString("Linnea Cobb"));

        AddAboutBody(Zenmetor.Localization.Strings.GetString("Milo Thorne"));

        AddAboutBody(Zenmetor.Localization.Strings.GetString("Nadia Brell"));

        AddAboutBody(Zenmetor.Localization.Strings.GetString("Orrin Slate"));

        AddAboutBody(Zenmetor.Localization.Strings.GetString("Petra Lund"));

        AddAboutBody(Zenmetor.Localization.Strings.GetString("Quincy Dale"));

        AddAboutBody(Zenmetor.Localization.Strings.GetString("Rhea Castell"));

        AddAboutBody(Zenmetor.Localization.Strings.GetString("Silas Wren"));

        AddAboutBody(Zenmetor.Localization.Strings.GetString("Tamsin Oakes"));

        AddAboutBody(Zenmetor.Localization.Strings.GetString("Ulric Fenn"));

        AddAboutBody(Zenmetor.Localization.Strings.GetString("Vera Kessling"));

        AddAboutBody(Zenmetor.Localization.Strings.GetString("Wade Ambler"));

        AddAboutBody(Zenmetor.Localization.Strings.GetString("Xenia Holt"));

        AddAboutBody(Zenmetor.Localization.Strings.GetString("Yusuf Carrow"));
        
        AddAboutBody(Zenmetor.Localization.Strings.GetString("Zara Penlow"));

        AddAboutBody(Zenmetor.Localization.Strings.GetString("Abel Mercer"));
        #endregion

        AddAboutHeader(Zenmetor.Localization.Strings.GetString("Special Thanks"), false);
        
        #region Special Thanks

        // Unlike the other name rows, these are shown as written, with no localizer lookup.
        AddAboutBody("Beatrix Lowell");

        AddAboutBody("Cyrus Whitfield");

        AddAboutBody("Delia Parrish");

        AddAboutBody("Emmett Rusk");

        AddAboutBody("Flora Denholm");

        AddAboutBody("Gavin Ashcombe");

        AddAboutBody("Hazel Brandt");
        
        AddAboutBody("Ivo Stanton");

        AddAboutBody("Juno Marwick");

        AddAboutBody("Kai Everly");

        #endregion

        // This header text is likewise passed without localization.
        AddAboutHeader("Android Team", false);
        
        #region Android Team

        AddAboutBody(Zenmetor.Localization.Strings.GetString("Lars Quimby"));
        
        AddAboutBody(Zenmetor.Localization.Strings.GetString("Mira Thackeray"));
        
        AddAboutBody(Zenmetor.Localization.Strings.GetString("Nolan Birch"));
        
        AddAboutBody(Zenmetor.Localization.Strings.GetString("Opal Renwick"));
        
        AddAboutBody(Zenmetor.Localization.Strings.GetString("Piers Gallo"));

        AddAboutBody(Zenmetor.Localization.Strings.GetString("Rosalind Frey"));
        
        AddAboutBody(Zenmetor.Localization.Strings.GetString("Sven Aldridge"));
        
        AddAboutBody(Zenmetor.Localization.Strings.GetString("Talia Morrow"));

        #endregion

        // Zenmetor Credits
        AddAboutHeader(Zenmetor.Localization.Strings.GetString("Tap Sports Baseball Team"), false);

        #region Zenmetor Credits
        AddAboutHeader(Zenmetor.Localization.Strings.GetString("Credits"));
        
        AddAboutBody(Zenmetor.Localization.Strings.GetString("Powered by Kontagent"));

        AddAboutBody(Zenmetor.Localization.Strings.GetString(strCreatedWithUnity));

        // Because of the reverse order, these three rows read top to bottom as the support
        // sentence, then the link, then 'to contact us.'.
        AddAboutBody(Zenmetor.Localization.Strings.GetString("to contact us."));

        AddAboutLink(Zenmetor.Localization.Strings.GetString("http://www.zenmetor.example/support"));

        AddAboutBody(Zenmetor.Localization.Strings.GetString("We are here to help, please visit our support site"));

        AddAboutHeader(Zenmetor.Localization.Strings.GetString("Help"));
     
        // blank line
        AddAboutBody(string.Empty);

        // The logo row is inserted without calling any setter on its component.
        AddAboutMLBPALogo();

        // blank line
        AddAboutBody(string.Empty);

        AddAboutBody(Zenmetor.Localization.Strings.GetString("MLBPA trademarks and copyrighted works, including the MLBPA logo, and other intellectual property rights are owned and/or held by MLBPA and may not be used without MLBPA's written consent"));

        // blank line
        AddAboutBody(string.Empty);

        AddAboutBody(Zenmetor.Localization.Strings.GetString("OFFICIALLY LICENSED PRODUCT OF MAJOR LEAGUE BASEBALL PLAYERS ASSOCIATION"));

        // blank line
        AddAboutBody(string.Empty);

        AddAboutBody(Zenmetor.Localization.Strings.GetString("Tap Sports Baseball, ZENMETOR, the \"g-Man\" logo are the trademarks or registered trademarks of Zenmetor Mobile Inc. in the United States and/or other jurisdictions."));

        // blank line
        AddAboutBody(string.Empty);

        AddAboutBody(Zenmetor.Localization.Strings.GetString(strCopyright));

        // blank line
        AddAboutBody(string.Empty);

        // The version format itself is a localized key, so a translation can change how the number
        // is laid out.
        AddAboutBody(string.Format(Zenmetor.Localization.Strings.GetString("v{0}"), Config.VersionNumber));

        // Last row added; the selection that follows picks row GetRowCount(0) - 1, which is this
        // row, and the code calls it the top.
        AddAboutHeader(Zenmetor.Localization.Strings.GetString("Tap Sports Baseball"));
        #endregion

        //scroll back to the top
        aboutCompleteInfo.SetSelection(0, aboutCompleteInfo.GetRowCount(0) - 1, true);
    }

    /// <summary>
    /// Shared pattern for all four Add helpers: a null Instantiate result skips insertion and
    /// leaves itemCount unchanged, so row indices stay contiguous. bStandard is forwarded to
    /// AboutHeaderItem.Set unchanged.
    /// </summary>
    private void AddAboutHeader(string text, bool bStandard = true)
    {
        GameObject obj = (GameObject)Instantiate(aboutHeaderItemPrefab);
        if( obj != null )
        {

            AboutHeaderItem header = obj.GetComponent<AboutHeaderItem>();
            header.Set(text, bStandard);

            // The instance ID serves as the row's key and differs for each instantiated object.
            aboutCompleteInfo.InsertItem(obj, 0, itemCount, obj.GetInstanceID());
            itemCount++;
        }
    }

    private void AddAboutBody(string text)
    {
        GameObject obj = (GameObject)Instantiate(aboutBodyItemPrefab);
        if (obj != null)
        {
            AboutBodyItem body = obj.GetComponent<AboutBodyItem>();
            body.Set(text);

            aboutCompleteInfo.InsertItem(obj, 0, itemCount, obj.GetInstanceID());
            itemCount++;
        }
    }

    private void AddAboutLink(string text)
    {
        GameObject obj = (GameObject)Instantiate(aboutLinkItemPrefab);
        if (obj != null)
        {
            AboutLinkItem body = obj.GetComponent<AboutLinkItem>();
            body.Set(text);

            aboutCompleteInfo.InsertItem(obj, 0, itemCount, obj.GetInstanceID());
            itemCount++;
        }
    }

    private void AddAboutMLBPALogo()
    {
        GameObject obj = (GameObject)Instantiate(aboutMLBPALogoItemPrefab);
        if (obj != null)
        {
            AboutMLBPA body = obj.GetComponent<AboutMLBPA>();

            aboutCompleteInfo.InsertItem(obj, 0, itemCount, obj.GetInstanceID());
            itemCount++;
        }
    }
    

    /// <summary>
    /// Dismisses only; the built rows stay in the table until the next Setup clears them.
    /// </summary>
    public void CloseAction()
    {
        if( controller)
        {
            controller.Dismiss();
        }
    }
}
