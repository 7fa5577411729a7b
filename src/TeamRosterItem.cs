/*
 * Shows one player as a roster row: slot, name and position, four ratings chosen by whether the
 * player bats or pitches, a star rating and a portrait. Set binds the row to a player ID and the
 * owning menu's callbacks and fills every label. The portrait loads through a coroutine right away
 * when the row is active, or in OnEnable otherwise. The swap and info buttons call back with the
 * bound ID, and the owning menu drives the two animation controllers during a swap.
 */
using System;
using Zenmetor.Localization;
using UnityEngine;

public class TeamRosterItem : MonoBehaviour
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
    public UILabel Info5Title;
    public UILabel Info5Value;
    public GameObject StarRatingPrefab;
    public Transform StarRatings;
    public GameObject InfoButton;
    public UITexture PictureTexture;

    private GameObject starRatingInstance;
    private PlayerData _playerData;
    private string _playerID;
    private Action _refreshAction;
    private Action<string> _swapAction;
    private Action<string> _infoAction;

    /// <summary>
    /// Played by the owning menu when a row changes player and when a temporary copy animates away.
    /// </summary>
    public ControlStateController SwapInAnimationController;
    public ControlStateController SwapOutAnimationController;

    /// <summary>
    /// Name of the portrait last requested; a non-empty value marks the current texture as one this
    /// row loaded and must destroy.
    /// </summary>
    private string loadedImageName = string.Empty;

    /// <summary>
    /// May be called again to rebind the row to another player, as a swap does. Any callback may be
    /// null, and a null info callback hides the info button.
    /// </summary>
    public void Set(string playerID, Action<string> swapAction, Action<string> infoAction, Action refreshAction)
    {
        _playerID = playerID;
        _swapAction = swapAction;
        _infoAction = infoAction;
        _refreshAction = refreshAction;

        RosterData roster = AppManager.Instance.StorageManager.UserData.RosterData;
        PlayerData player = AppManager.Instance.StorageManager.PlayerDataList.getByID(playerID);
        _playerData = player;

        // The slot abbreviation comes from where the roster currently places this player.
        ERosterPositionType position = roster.GetPosition(player.ID);

        if (SlotLabel != null)
        {
            SlotLabel.localizedText.Id = RosterData.GetRosterPositionAbbreviation(position);
        }

        if (NameLabel != null)
        {
            // The format string is looked up for localisation, then filled with the upper-cased
            // first and last names and the position abbreviation.
            string nameloc = Strings.GetString("{0} {1} ({2})");
            NameLabel.text = string.Format(nameloc, player.Firstname.ToUpper(), player.Lastname.ToUpper(), PlayerPositions.Abbr(player.PlayerPosition));
        }

        if (player.IsBatter())
        {
            if (Info1Title != null && Info1Value != null)
            {
                Info1Title.text = Strings.GetString("BAT");
                // Shows only the first letter of the handedness value's name.
                Info1Value.text = player.Handedness.ToString().Substring(0, 1);
            }

            if (Info2Title != null && Info2Value != null)
            {
                Info2Title.text = Strings.GetString("HIT");
                Info2Value.text = player.HittingRating.ToString();
            }

            if (Info3Title != null && Info3Value != null)
            {
                Info3Title.text = Strings.GetString("PWR");
                Info3Value.text = player.PowerRating.ToString();
            }

            if (Info4Title != null && Info4Value != null)
            {
                Info4Title.text = Strings.GetString("SPD");
                Info4Value.text = player.SpeedRating.ToString();
            }

            if (Info5Title != null && Info5Value != null)
            {
            }
        }
        else
        {
            if (Info1Title != null && Info1Value != null)
            {
                Info1Title.text = Strings.GetString("THR");
                Info1Value.text = player.Handedness.ToString().Substring(0, 1);
            }

            if (Info2Title != null && Info2Value != null)
            {
                Info2Title.text = Strings.GetString("ARM");
                Info2Value.text = player.ArmRating.ToString();
            }

            if (Info3Title != null && Info3Value != null)
            {
                Info3Title.text = Strings.GetString("CTL");
                Info3Value.text = player.ControlRating.ToString();
            }

            if (Info4Title != null && Info4Value != null)
            {
                Info4Title.text = Strings.GetString("STF");
                Info4Value.text = player.StuffRating.ToString();
            }
        }


        // Replaces the previous star widget on every call.
        ShowStarRating(player.OverallRating);


        // Inactive rows skip the load; OnEnable performs it once the row becomes active.
        if (this.gameObject.activeInHierarchy )
        {
            UpdateImage();
        }

        if (_infoAction != null)
        {
            InfoButton.SetActive(true);
        }
        else
        {
            InfoButton.SetActive(false);
        }
    }

    /// <summary>
    /// Loads the portrait for rows bound while inactive; before Set has run, UpdateImage does
    /// nothing because no player data is stored.
    /// </summary>
    private void OnEnable()
    {
        UpdateImage();
    }

    /// <summary>
    /// Frees the texture only when this row requested it, as loadedImageName shows, so a texture it
    /// never loaded is left alone.
    /// </summary>
    private void OnDestroy()
    {
        if (PictureTexture != null && PictureTexture.mainTexture && !string.IsNullOrEmpty(loadedImageName))
        {
            Destroy(PictureTexture.mainTexture);
        }
    }

    /// <summary>
    /// Starts a load only when the player's image name differs from the one last requested, so
    /// rebinding to the same player keeps the current texture. The picture is hidden while loading
    /// and the previously loaded texture is destroyed. The coroutine is hosted by the app manager
    /// rather than by this row.
    /// </summary>
    private void UpdateImage()
    {
        if (_playerData != null &&
            PictureTexture != null)
        {
            if(string.IsNullOrEmpty(this.loadedImageName) || !this.loadedImageName.Equals(_playerData.ImageName()))
            {
                PictureTexture.gameObject.SetActive(false);

                if (PictureTexture != null && PictureTexture.mainTexture && !string.IsNullOrEmpty(loadedImageName))
                {
                    Destroy(PictureTexture.mainTexture);
                }

                AppManager.Instance.StartCoroutine(ImageLoader.LoadPlayerImage(_playerData, PictureTexture));
                // Recorded when the load is requested, before it finishes.
                this.loadedImageName = _playerData.ImageName();
            }
        }
    }

    /// <summary>
    /// Applies a texture only if its name still matches the bound player's image, so a late result
    /// for an earlier player is ignored, then shows the picture.
    /// </summary>
    private void ImageLoadCallback(Texture2D texture, string imageName)
    {
        if (PictureTexture != null && imageName.Equals(_playerData.ImageName()))
        {
            PictureTexture.mainTexture = texture;
            PictureTexture.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Hides the old widget and builds a new one under StarRatings with a reset local transform
    /// before setting its rating.
    /// </summary>
    private void ShowStarRating(float rating)
    {
        if (starRatingInstance != null)
        {
            starRatingInstance.SetActive(false);
        }

        starRatingInstance = (GameObject)Instantiate(StarRatingPrefab);
        starRatingInstance.transform.parent = StarRatings;
        starRatingInstance.transform.localPosition = Vector3.zero;
        starRatingInstance.transform.localScale = Vector3.one;
        starRatingInstance.transform.localRotation = Quaternion.identity;

        if (starRatingInstance != null)
        {
            StarRating starRating = starRatingInstance.GetComponent<StarRating>();
            starRating.Set(rating);
        }
    }

    /// <summary>
    /// Ignored unless the shell manager accepts a click on this row's collider; otherwise it sends
    /// the bound ID to the swap callback, if there is one.
    /// </summary>
    public void SwapAction()
    {
        if (!ShellManager.Instance.ProposeClick(this.gameObject.collider))
        {
            return;
        }

        if (_swapAction != null)
        {
            _swapAction(_playerID);
        }
    }

    /// <summary>
    /// Rows bound with a null info callback do nothing here.
    /// </summary>
    public void InfoAction()
    {
        if (_infoAction != null)
        {
            _infoAction(_playerID);
        }
    }
}
