/*
 * Fills a list entry that offers automatic matchmaking. Set writes fixed localized labels, tints
 * the helmet sprites and the opponent initial with colors parsed from hex strings, shows or hides
 * a help item, and stores a callback. ButtonAction later runs that callback, so Set must be called
 * first or a press only logs. The help item is created once through ShellManager and reused on
 * later Set calls, while its visibility is refreshed from the user data each time.
 */
using System;
using UnityEngine;


public class MatchMeItem : MonoBehaviour
{
    public UILabel          Inning;  
    public GameObject       TopInningIndicator;
    public GameObject       BottomInningIndicator;
    public UILabel	        OpponentTeam;
	public UILabel          OpponentInitial;
	public UISprite         HelmetBase;
	public UISprite         HelmetBill;
	public UISprite         HelmetTop;
    public UILabel	        StatusLabel;
    public UILabel	        ActionLabel;

    public GameObject       BlueButton;
    public GameObject       GreenButton;
    public GameObject       NavyButton;
    public GameObject       GreyButton;
    public GameObject       RedButton;
    public Transform        MatchMeHelpLocation;

    public GameObject       helpItem;    


    /// <summary>
    /// Callback stored by Set and invoked by ButtonAction; until Set runs it is null and a press
    /// only logs.
    /// </summary>
    Action                  _action;
    #region Public functions
    public void Set(Action action)
    {
        // Button visibility is reset first, so of the five colored buttons only the blue one stays
        // shown for this entry.
        SetButton();

        if (Inning != null)
        {
            Inning.text = Zenmetor.Localization.Strings.GetString("");
        }
        // Both inning indicators are hidden on every Set call.
        TopInningIndicator.SetActive(false);
        BottomInningIndicator.SetActive(false);
        
        if (ActionLabel != null)
        {
            ActionLabel.text = Zenmetor.Localization.Strings.GetString("Go");
        }
        if(StatusLabel != null)
        {
            StatusLabel.text = Zenmetor.Localization.Strings.GetString("Quickly Find A Game or Two");
        }
        if (OpponentTeam != null)
        {
            OpponentTeam.text = Zenmetor.Localization.Strings.GetString("Match Me");
        }
        if ( OpponentInitial != null )
        {
            // The initial is a literal question mark rather than a localized string.
            OpponentInitial.text = "?";
        }

		if(	HelmetBase != null &&
			HelmetBill != null &&
			HelmetTop  != null)
		{
			// The hex string is converted by UniformData.StringToColor, and one color is applied
			// to all three helmet parts; they are tinted only when all three are assigned.
			string colorString = "0x601010";

			Color32 helmetColor = UniformData.StringToColor(colorString);
            
	        HelmetBase.color = helmetColor;
	        HelmetBill.color = helmetColor; 
	        HelmetTop.color  = helmetColor;
		}
		if ( OpponentInitial != null )
		{
			// The initial gets its own color, separate from the helmet tint, through the same
			// converter.
			string colorString = "0xffb010";

			Color32 helmetColor = UniformData.StringToColor(colorString);
	        
			OpponentInitial.color = helmetColor;
		}
      
        // The help item is set up at MatchMeHelpLocation only when the field is still null, so the
        // first Set call creates it and later calls reuse it.
        if (helpItem == null)
        {
            helpItem = ShellManager.Instance.SetupHelpItem(MatchMeHelpLocation);
        }

        // Visibility is re-evaluated on every Set, so the help item hides once the stored user
        // data reports it is no longer needed.
        helpItem.SetActive(AppManager.Instance.StorageManager.UserData.DoesUserNeedMatchMeHelp());
        
        _action = action;
    }
    #endregion

	#region Private function
    //Make all the button go away. Then choose the one at hand!
    void SetButton() 
    {
        if(BlueButton != null &&
            GreenButton != null &&
            NavyButton != null &&
            GreyButton != null &&
            RedButton != null)
        {
            BlueButton.SetActive(false);
            GreenButton.SetActive(false);
            NavyButton.SetActive(false);
            GreyButton.SetActive(false);
            RedButton.SetActive(false);
        }
        BlueButton.SetActive(true);
    }

    /// <summary>
    /// Press handler: logs first, then forwards to the callback stored by Set when one is present.
    /// </summary>
    public void ButtonAction()
    {
        Debug.Log("Match Me Button Pressed...");

        if (_action != null)
        {
            _action();
        }

    }
    #endregion
}
