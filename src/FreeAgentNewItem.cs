/*
 * Fills a free-agent card from a player ID with the name and position abbreviation, four
 * handedness and rating fields, a star rating, free-agent prices and the player's photo. Set looks
 * the player up, fills the labels, creates or reuses a star rating view, and hides any buy button
 * whose price is 0. It loads the photo at once when the card is active; otherwise OnEnable loads
 * it when the card becomes active. loadedImageName records which image was requested, so the same
 * player is not loaded twice and the previous texture is destroyed before a new one is requested.
 * The click actions look the player up again by the stored ID and hand it to the buy callback.
 */
using System;
using UnityEngine;

public class FreeAgentNewItem : MonoBehaviour
{
	public UILabel SlotLabel;
	public UILabel NameLabel;
	public UILabel Info1Title;
	public UILabel Info1Value;
	public UILabel Info2Title;
	public UILabel Info2Value;
	public UILabel Info3Title;
	public UILabel Info3Value;
	public UILabel Info4Title;
	public UILabel Info4Value;
	public GameObject StarRatingPrefab;
	public Transform StarRatings;
	public StarRating StarRatingItem;	
	public UITexture PlayerPhoto;
	public UILabel HardCurrencyPrice;
	public UILabel SoftCurrencyPrice;
	public GameObject HardCurrencyButton;
	public GameObject SoftCurrencyButton;

	private PlayerData playerData;
	/// <summary>
	/// Name of the image last requested; empty means no image has been requested, so there is no
	/// texture of this card's own to destroy.
	/// </summary>
	private string loadedImageName = string.Empty;
	private GameObject starRatingInstance;
	/// <summary>
	/// Kept so the click actions resolve the player from the list at click time rather than reuse
	/// playerData.
	/// </summary>
	private string _playerID;
	private Action<PlayerData, ECurrencyType> _buyAction;
	
	public void Set(string playerID, Action<PlayerData, ECurrencyType> buyAction)
	{
		_playerID = playerID;
		_buyAction = buyAction;
		
		playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(playerID);
		
		if (SlotLabel != null)
		{
			SlotLabel.localizedText.Id = Zenmetor.Localization.Strings.GetString("FA");
		}
		
		if (NameLabel != null)
		{
			string format = Zenmetor.Localization.Strings.GetString("{0} {1} ({2})");
			NameLabel.text = string.Format(format, playerData.Firstname.ToUpper(), playerData.Lastname.ToUpper(), PlayerPositions.Abbr(playerData.PlayerPosition));
		}
		
		if (playerData.IsBatter())
		{
			if (Info1Title != null && Info1Value != null)
			{
				Info1Title.text = Zenmetor.Localization.Strings.GetString("BAT");
				// Shows the first character of the handedness enum name, e.g. a value named Left
				// shows L.
				Info1Value.text = playerData.Handedness.ToString().Substring(0, 1);
			}
			
			if (Info2Title != null && Info2Value != null)
			{
				Info2Title.text = Zenmetor.Localization.Strings.GetString("HIT");
				Info2Value.text = playerData.HittingRating.ToString();
			}
			
			if (Info3Title != null && Info3Value != null)
			{
				Info3Title.text = Zenmetor.Localization.Strings.GetString("PWR");
				Info3Value.text = playerData.PowerRating.ToString();
			}
			
			if (Info4Title != null && Info4Value != null)
			{
				Info4Title.text = Zenmetor.Localization.Strings.GetString("SPD");
				Info4Value.text = playerData.SpeedRating.ToString();
			}
		}
		else
		{
			if (Info1Title != null && Info1Value != null)
			{
				Info1Title.text = Zenmetor.Localization.Strings.GetString("THR");
				Info1Value.text = playerData.Handedness.ToString().Substring(0, 1);
			}
			
			if (Info2Title != null && Info2Value != null)
			{
				Info2Title.text = Zenmetor.Localization.Strings.GetString("ARM");
				Info2Value.text = playerData.ArmRating.ToString();
			}
			
			if (Info3Title != null && Info3Value != null)
			{
				Info3Title.text = Zenmetor.Localization.Strings.GetString("CTL");
				Info3Value.text = playerData.ControlRating.ToString();
			}
			
			if (Info4Title != null && Info4Value != null)
			{
				Info4Title.text = Zenmetor.Localization.Strings.GetString("STF");
				Info4Value.text = playerData.StuffRating.ToString();
			}
		}
		
		ShowStarRating(playerData.OverallRating);

		FreeAgentCost cost = AppManager.Instance.StoreManager.GetFreeAgentCost(playerData);
		
		if(cost != null)
		{
			if(HardCurrencyPrice != null)
			{
				HardCurrencyPrice.text = cost.HardCurrencyPrice.ToString();
				if (HardCurrencyButton != null)
				{
					// A zero price hides that currency's button, so a player priced in only one
					// currency offers only one button.
					if(cost.HardCurrencyPrice == 0)
					{
						HardCurrencyButton.SetActive(false);
					}
					else
					{
						HardCurrencyButton.SetActive(true);
					}
				}
			}
			if(SoftCurrencyPrice != null)
			{
				SoftCurrencyPrice.text = cost.SoftCurrencyPrice.ToString();
				if (SoftCurrencyButton != null)
				{
					if(cost.SoftCurrencyPrice == 0)
					{
						SoftCurrencyButton.SetActive(false);
					}
					else
					{
						SoftCurrencyButton.SetActive(true);
					}
				}
			}
		}
		
		// On an inactive card the load is left to OnEnable, which runs once the card becomes
		// active.
		if (gameObject.activeInHierarchy) 
		{
			UpdateImage();
		}
	}

	private void OnEnable()
	{
		UpdateImage();
	}

	/// <summary>
	/// Only a texture this card requested (loadedImageName set) is destroyed, not one assigned in
	/// the scene.
	/// </summary>
	private void OnDestroy()
	{
		//check and delete image texture
		if (PlayerPhoto != null && PlayerPhoto.mainTexture && !string.IsNullOrEmpty(loadedImageName))
			GameObject.Destroy(PlayerPhoto.mainTexture);
	}

	private void UpdateImage()
	{
		if (playerData != null && PlayerPhoto != null)
		{
			// Reloads only when nothing has been requested yet or the player's image name changed,
			// so re-enabling the same card keeps its texture.
			if (string.IsNullOrEmpty(loadedImageName) || !loadedImageName.Equals(playerData.ImageName()))
			{
				// The photo is hidden while the new image is requested.
				PlayerPhoto.gameObject.SetActive(false);
				
				if (PlayerPhoto != null && PlayerPhoto.mainTexture && !string.IsNullOrEmpty(loadedImageName))
					GameObject.Destroy(PlayerPhoto.mainTexture);
				
				// The coroutine runs on AppManager rather than on this card, so disabling the card
				// does not stop it.
				AppManager.Instance.StartCoroutine(ImageLoader.LoadPlayerImage(playerData, PlayerPhoto));
				loadedImageName = playerData.ImageName();
			}
		}
	}
	
	/// <summary>
	/// Applies a loaded texture only when its name matches the current player's image, so a late
	/// result for an earlier player is dropped.
	/// </summary>
	private void ImageLoadCallback(Texture2D texture, string imageName)
	{
		if (PlayerPhoto != null && imageName.Equals(playerData.ImageName()))
		{
			PlayerPhoto.mainTexture = texture;
			PlayerPhoto.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// The StarRating is created once from the prefab under StarRatings and then reused; a
	/// StarRatingItem already assigned in the scene skips creation.
	/// </summary>
	private void ShowStarRating(float rating)
	{
		if (starRatingInstance != null)
		{
			starRatingInstance.SetActive(true);
		}
		if (StarRatingItem == null && StarRatingPrefab != null)
		{
			starRatingInstance = (GameObject)GameObject.Instantiate(StarRatingPrefab);
			// Local position, scale and rotation are reset after reparenting so the instance sits
			// at the StarRatings origin with its own size.
			starRatingInstance.transform.parent = StarRatings;
			starRatingInstance.transform.localPosition = Vector3.zero;
			starRatingInstance.transform.localScale = Vector3.one;
			starRatingInstance.transform.localRotation = Quaternion.identity;
			StarRatingItem = starRatingInstance.GetComponent<StarRating>();
		}
		if (StarRatingItem != null) 
		{
			StarRatingItem.Set(rating);
		}
	}
	
	/// <summary>
	/// Does nothing without a callback; otherwise it looks the player up again by ID and passes it
	/// with HARD.
	/// </summary>
	public void HardCurrecyClickAction()
	{
		if(_buyAction != null)
		{
			PlayerData player = AppManager.Instance.StorageManager.PlayerDataList.getByID(_playerID);
			_buyAction(player, ECurrencyType.HARD);
		}
	}
	
	/// <summary>
	/// Same as the hard-currency action, but passes SOFT.
	/// </summary>
	public void SoftCurrencyClickAction()
	{
		if(_buyAction != null)
		{
			PlayerData player = AppManager.Instance.StorageManager.PlayerDataList.getByID(_playerID);
			_buyAction(player, ECurrencyType.SOFT);
		}
	}
}
