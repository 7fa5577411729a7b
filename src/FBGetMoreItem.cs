/*
 * Lays out a row of social and more-games buttons and keeps a badge count on it. InitGoogle
 * creates the Google button once from a Resources prefab and finds its label and the more-games
 * button. SetButtonTargets sends the click messages of whichever buttons exist to one receiver.
 * Set localizes the labels, shows the badge number and, when ASocial_Wrapper reports
 * IsPgsSupported, rearranges the buttons by Telbeto's login type. Those branches use googleButton,
 * googleLabel and moreGames directly, so InitGoogle or inspector wiring has to come before Set,
 * and Update re-reads the badge number every frame.
 */
using System;
using UnityEngine;
using Zenmetor;
using Zenmetor.Localization;
using zenmetor.Telbeto;

public class FBGetMoreItem : MonoBehaviour {
    
    public GameObject fbButton;
    public BadgeItem badgeItem;
    public UILabel FBLabel;
    public UILabel MoreGamesLabel;

    public GameObject googleButton;
    public UILabel googleLabel;
    /// <summary>
    /// Only InitGoogle assigns this in code, by finding the MoreGamesButton child; SetButtonTargets
    /// skips it while it is null.
    /// </summary>
    public GameObject moreGames;

    /// <summary>
    /// The null check makes repeat calls no-ops; if the button was already wired, googleLabel and
    /// moreGames are also left to the inspector.
    /// </summary>
    public void InitGoogle()
    {
        if (googleButton == null)
        {
            googleButton = UnityEngine.Object.Instantiate(Resources.Load("Android/GoogleButton")) as GameObject;
            // Setting parent keeps the world position, so the localPosition below is what places
            // the new button relative to this row.
            googleButton.transform.parent = this.transform;
            googleButton.transform.localPosition = new Vector3(-160, 0, 0);

            // FindChild only searches direct children by exact name, so the prefab must keep a
            // child called GoogleLabel.
            googleLabel = googleButton.transform.FindChild("GoogleLabel").GetComponent<UILabel>();
            moreGames = this.transform.FindChild("MoreGamesButton").gameObject;

        }
    }

    public void SetGoogleButtonState(bool on, bool smallButton = false)
    {
        // Only toggles visibility; a later Set with IsPgsSupported can switch it again according
        // to the login type.
        googleButton.SetActive(on);
    }

    #region notification interface

    public void SetButtonTargets(GameObject obj)
    {
        // A button is retargeted only if it is present, so a button created after this call keeps
        // its old target until this is called again.
        if(googleButton!=null)
            googleButton.GetComponent<UIButtonMessageWithParam>().target = obj;
        if (fbButton != null)
            fbButton.GetComponent<UIButtonMessageWithParam>().target = obj;
        if (moreGames != null)
            moreGames.GetComponent<UIButtonMessageWithParam>().target = obj;
    }

    #endregion 

    /// <summary>
    /// bEnableFBButton only controls the FB button's visibility; the login-type layout below runs
    /// independently of it, and a login type with no branch leaves the layout as it was.
    /// </summary>
    public void Set(bool bEnableFBButton)
    {
        if(fbButton != null)
        {
            fbButton.SetActive(bEnableFBButton);
            FBLabel.text = Strings.GetString("Find Your Friends");
        }
        
        if (badgeItem != null)
        {
            badgeItem.Set(PlayHavenInterface.GetBadgeNumber());
            MoreGamesLabel.text = Strings.GetString("More Games");
        }
        // Without this support none of the branches run, so the buttons keep their current
        // positions and scales.
        if (ASocial_Wrapper.Instance.AndroidGameServices.IsPgsSupported)
        {
            if (Telbeto.Instance.loginType == LoginType.GOOGLE)
            {//两个相邻
              
                // Three buttons in one row: Google at x -220, FB at 0 and more games at 220, each
                // narrowed to 0.6 of its x scale.
                googleButton.SetActive(true);
                fbButton.transform.localScale = new Vector3(0.6f, 1, 1);
                googleButton.transform.localScale = new Vector3(0.6f, 1, 1);
                moreGames.transform.localScale = new Vector3(0.6f, 1, 1);

                fbButton.transform.localPosition = new Vector3(0, 0, 0);
                googleButton.transform.localPosition = new Vector3(-220, 0, 0);
                moreGames.transform.localPosition = new Vector3(220, 0, 0);

                // Only the x scale is replaced; y and z are read back so they keep their current
                // values. The same pattern is used for every label and sprite below.
                MoreGamesLabel.gameObject.transform.localScale = new Vector3(60, MoreGamesLabel.gameObject.transform.localScale.y, MoreGamesLabel.gameObject.transform.localScale.z);
                // Both social labels switch to the shorter 'Friends' string while the buttons are
                // narrowed; the FACEBOOK branch restores FBLabel and the EMAIL branch restores
                // googleLabel to 'Find Your Friends'.
                FBLabel.localizedText.Id = Strings.GetString("Friends");
                googleLabel.localizedText.Id = Strings.GetString("Friends");

                FBLabel.gameObject.transform.localScale = new Vector3(71, FBLabel.gameObject.transform.localScale.y, FBLabel.gameObject.transform.localScale.z);
                googleLabel.gameObject.transform.localScale = new Vector3(71, googleLabel.gameObject.transform.localScale.y, googleLabel.gameObject.transform.localScale.z);
                googleLabel.gameObject.transform.localPosition = new Vector3(32, googleLabel.gameObject.transform.localPosition.y, googleLabel.gameObject.transform.localPosition.z);
                // The sprite is found by its exact child name three times per line; renaming it in
                // the prefab makes FindChild return null.
                fbButton.transform.FindChild("Sprite (v1_facebook_logo_001)").transform.localScale = new Vector3(45, fbButton.transform.FindChild("Sprite (v1_facebook_logo_001)").transform.localScale.y, fbButton.transform.FindChild("Sprite (v1_facebook_logo_001)").transform.localScale.z);
                googleButton.transform.FindChild("Sprite (button_pgs_googlePlus)").transform.localScale = new Vector3(73, googleButton.transform.FindChild("Sprite (button_pgs_googlePlus)").transform.localScale.y, googleButton.transform.FindChild("Sprite (button_pgs_googlePlus)").transform.localScale.z);
                googleButton.transform.FindChild("Sprite (button_pgs_googlePlus)").transform.localPosition = new Vector3(-93, googleButton.transform.FindChild("Sprite (button_pgs_googlePlus)").transform.localPosition.y, googleButton.transform.FindChild("Sprite (button_pgs_googlePlus)").transform.localPosition.z);
                
            }
            else if (Telbeto.Instance.loginType == LoginType.FACEBOOK)
            {
                //一个
               
                googleButton.SetActive(false);
                
                // Two-slot layout with FB at -160 and more games at 160.
                fbButton.transform.localPosition = new Vector3(-160, 0, 0);
                

                // Scales go back to 1 because the same row may have been narrowed to 0.6 by an
                // earlier Set under GOOGLE login.
                fbButton.transform.localScale = new Vector3(1, 1, 1);
                moreGames.transform.localScale = new Vector3(1, 1, 1);
                moreGames.transform.localPosition = new Vector3(160, 0, 0);
                
                 MoreGamesLabel.gameObject.transform.localScale = new Vector3(33, MoreGamesLabel.gameObject.transform.localScale.y, MoreGamesLabel.gameObject.transform.localScale.z);
                FBLabel.localizedText.Id = Strings.GetString("Find Your Friends");
                FBLabel.gameObject.transform.localScale = new Vector3(33, FBLabel.gameObject.transform.localScale.y, FBLabel.gameObject.transform.localScale.z);
                
                fbButton.transform.FindChild("Sprite (v1_facebook_logo_001)").transform.localScale = new Vector3(27, fbButton.transform.FindChild("Sprite (v1_facebook_logo_001)").transform.localScale.y, fbButton.transform.FindChild("Sprite (v1_facebook_logo_001)").transform.localScale.z);
              
            }else if (Telbeto.Instance.loginType == LoginType.EMAIL)
            {
                // Google takes the left slot at -160 instead of FB; fbButton is neither moved nor
                // hidden here, so it keeps the state that Set's first step and earlier calls gave
                // it.
                googleButton.SetActive(true);
                googleButton.transform.localPosition = new Vector3(-160, 0, 0);

                googleButton.transform.localScale = new Vector3(1, 1, 1);
                moreGames.transform.localScale = new Vector3(1, 1, 1);
                moreGames.transform.localPosition = new Vector3(160, 0, 0);

                MoreGamesLabel.gameObject.transform.localScale = new Vector3(33, MoreGamesLabel.gameObject.transform.localScale.y, MoreGamesLabel.gameObject.transform.localScale.z);
                googleLabel.localizedText.Id = Strings.GetString("Find Your Friends");

                googleLabel.gameObject.transform.localScale = new Vector3(33, googleLabel.gameObject.transform.localScale.y, googleLabel.gameObject.transform.localScale.z);

                googleLabel.gameObject.transform.localPosition = new Vector3(22, googleLabel.gameObject.transform.localPosition.y, googleLabel.gameObject.transform.localPosition.z);
                googleButton.transform.FindChild("Sprite (button_pgs_googlePlus)").transform.localScale = new Vector3(43, googleButton.transform.FindChild("Sprite (button_pgs_googlePlus)").transform.localScale.y, googleButton.transform.FindChild("Sprite (button_pgs_googlePlus)").transform.localScale.z);
                googleButton.transform.FindChild("Sprite (button_pgs_googlePlus)").transform.localPosition = new Vector3(-109, googleButton.transform.FindChild("Sprite (button_pgs_googlePlus)").transform.localPosition.y, googleButton.transform.FindChild("Sprite (button_pgs_googlePlus)").transform.localPosition.z);

            }
        }
    }

 


    /// <summary>
    /// 更新角标显示
    /// </summary>
    public void Update()
    {
        // Polls every frame, so a changed badge number shows without any explicit notification.
        if (badgeItem != null)
        {
            badgeItem.Set(PlayHavenInterface.GetBadgeNumber());
        }
    }
}
