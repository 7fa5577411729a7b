/*
 * Lets the player challenge an opponent by nickname or email. Set picks the mode and heading, and
 * Show clears the error and focuses the input. ChallengeAction sends the entered text to
 * StorageManager's matching call, with OnMatch as the callback. On success, OnMatch has
 * StorageManager load the matched game and dismisses the dialog; OnLoadGameplay enters gameplay if
 * that load succeeded.
 */
using UnityEngine;

public class DialogChallengeUser : UIDialog 
{
	public enum ChallengeType
	{
		NICKNAME,
		EMAIL
	}
	
	public UILabel label;
	public UILabel ErrorMessage;
	public UIInput inputField;

    /// <summary>
    /// Defaults to NICKNAME, the first enum member, if Set is never called; the heading label is
    /// then left as it was.
    /// </summary>
    private ChallengeType _challengeType;

	
	public void Set (ChallengeType challengeType) 
	{
        _challengeType = challengeType;
        if (_challengeType == ChallengeType.EMAIL)
        {
            this.label.text = "Challenge By Email";
        }
        else if (_challengeType == ChallengeType.NICKNAME)
        {
            this.label.text = "Challenge By Nickname";
        }
	}
	
	/// <summary>
	/// Declared without override, so it hides the base Show; callers holding a UIDialog reference
	/// run only the base method.
	/// </summary>
	public void Show()
	{
		base.Show();
		
		if (ErrorMessage != null)
			ErrorMessage.text = string.Empty;
		
		this.inputField.selected = true;
	}
	
	public void ChallengeAction ()
	{
        if (!ShellManager.Instance.ProposeClick(this.gameObject.collider))
            return;

        // The dialog stays open during the lookup. OnMatch dismisses it on success or writes
        // ErrorMessage on failure.
		
		if (this.inputField.text != null)
		{
            if (_challengeType == ChallengeType.NICKNAME)
            {
				this.inputField.type = UIInput.KeyboardType.Default;
                // Challenge type is NICKNAME
                NetworkPopupsManager.Instance.ShowNetworkProgress();
                AppManager.Instance.StorageManager.NicknameMatch(this.inputField.text, OnMatch);
            }
            else if (_challengeType == ChallengeType.EMAIL)
            {
				this.inputField.type = UIInput.KeyboardType.EmailAddress;
                // challenge type is EMAIL
                NetworkPopupsManager.Instance.ShowNetworkProgress();
                AppManager.Instance.StorageManager.EmailMatch(this.inputField.text, OnMatch);
            }
            else
            {
                Debug.Log("Unknown challenge type.");
            }
		}
	}

    public void OnMatch(StartGameParams pars)
    {
        // A null result leaves the dialog open with no error shown.
        if (pars == null)
        {
            NetworkPopupsManager.Instance.HideNetworkProgress();
            Debug.Log("Should not happen...");
            return;
        }

        if (!pars.Error)
        {
            if (ErrorMessage != null)
                ErrorMessage.text = string.Empty;

            // The progress popup shown at request time stays up until OnLoadGameplay hides it. On
            // the error path and on a null result it is hidden here.
            AppManager.Instance.StorageManager.LoadActiveGame(pars.GameData.ToMetaData(), OnLoadGameplay);
            if (controller != null) controller.Dismiss();
            return;
        }

        NetworkPopupsManager.Instance.HideNetworkProgress();
        if (ErrorMessage != null)
            ErrorMessage.text = Zenmetor.Localization.Strings.GetString(pars.ErrorDescription);
    }

    private void OnLoadGameplay(bool success)
    {
        NetworkPopupsManager.Instance.HideNetworkProgress();
        // On failure nothing beyond hiding the popup happens.
        if (success)
        {
            Loading.LoadGameplay();
        }
    }

    public void CancelAction()
    {
        // Only closes the dialog; any lookup already sent is not cancelled here.
        if (controller != null) controller.Dismiss();
    }
}
