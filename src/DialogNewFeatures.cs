/*
 * Shows a what's-new popup from MiscAppConfig: header, three text lines, an update URL and an
 * optional image. Init fills the labels and either starts an image load or shows the default
 * layout. ImageLoadCallback ends the load by showing the image or the default layout and hiding
 * the spinner. The button handlers open a shell screen and close the dialog, except
 * GetTSB15Pressed.
 */
using UnityEngine;

public class DialogNewFeatures : UIDialog 
{
	public		UILabel		HeaderLabel;
	public		UILabel		Text1Label;
	public		UILabel		Text2Label;
	public		UILabel		Text3Label;
	public		UITexture	InfoTexture;
	private		string		updateUrl;

	public		GameObject	ImageRoot;
	public		GameObject	DefaultRoot;
	public		GameObject	SpinnerRoot;

	public DialogNewFeatures()
	{
	}

	public void	Init()
	{
		MiscAppConfig config = AppManager.Instance.StorageManager.Configuration.MiscAppConfig;
		// If the config is null, nothing is changed, and the roots keep whatever state they had in
		// the scene.
		if (config != null)
		{
			if (HeaderLabel != null)
			{
				HeaderLabel.text = config.TSB15Header;
			}

			if (Text1Label != null)
			{
				Text1Label.text = config.TSB15Text1;
			}

			if (Text2Label != null)
			{
				Text2Label.text = config.TSB15Text2;
			}

			if (Text3Label != null)
			{
				Text3Label.text = config.TSB15Text3;
			}

			// Saved for GetTSB15Pressed. An empty value makes that button do nothing.
			updateUrl = config.TSB15URL;

			if (string.IsNullOrEmpty(config.TSB15ImageName) == false)
			{
				if (InfoTexture != null)
				{
					// The spinner is left as it is here; ImageLoadCallback turns it off once the
					// load finishes.
					StartCoroutine(ImageLoader.Load(config.TSB15ImageName, ImageLoadCallback));
				}
				else
				{
					if (DefaultRoot != null)
					{
						DefaultRoot.SetActive(true);
					}
					
					if (SpinnerRoot != null)
					{
						SpinnerRoot.SetActive(false);
					}
				}
			}
			else
			{
				if (DefaultRoot != null)
				{
					DefaultRoot.SetActive(true);
				}
				
				if (SpinnerRoot != null)
				{
					SpinnerRoot.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// A null texture counts as a failed load and shows DefaultRoot. The spinner is hidden whether
	/// the load succeeded or failed.
	/// </summary>
	private	void	ImageLoadCallback(Texture2D tex, string imageName)
	{
		if (tex == null)
		{
			if (DefaultRoot != null)
			{
				DefaultRoot.SetActive(true);
			}
		}
		else
		{
			if (ImageRoot != null)
			{
				ImageRoot.SetActive(true);
			}
			
			if (InfoTexture != null)
			{
				InfoTexture.mainTexture = tex;
			}
		}
		
		if (SpinnerRoot != null)
		{
			SpinnerRoot.SetActive(false);
		}
	}

	/// <summary>
	/// Opens the external URL without closing the dialog.
	/// </summary>
	private void	GetTSB15Pressed()
	{
		if (string.IsNullOrEmpty(updateUrl) == false)
		{
			Application.OpenURL(updateUrl);
		}
	}

	/// <summary>
	/// Each navigation handler opens its ShellManager screen first and then closes this dialog.
	/// </summary>
	private void	ClaimFranchisePlayerAction()
	{
		ShellManager.Instance.FranchisePressed();
		Close();
	}

	private void	TournamentsPressed()
	{
		ShellManager.Instance.CompeteTournamentsPressed();
		Close();
	}

	private void	ViewTeamRosterAction()
	{
		ShellManager.Instance.TeamBattersPressed();
		Close();
	}

	private void	ViewLeaguesPressed()
	{
		ShellManager.Instance.StandardLeaguesPressed();
		Close();
	}
	
	private void	ClosePressed()
	{
		Close();
	}
}
