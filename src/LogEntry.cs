using UnityEngine;

/// <summary>
/// Shows one log line, optionally with the batter's picture and name underneath.
/// </summary>
public class LogEntry : MonoBehaviour 
{
    public GameObject Background;
    public UILabel TextLabel;

    public GameObject PlayerInfo;
    public UITexture PictureTexture;
    public UILabel PlayerNameLabel;

    public void Setup(string text, PlayerData batterData = null)
	{
        if (TextLabel != null)
		{
			TextLabel.text = text;
		}
		
		if (Background != null)
		{
			// This makes the background resize based on text length.
			// TextLabel should have 'Single Line Overflow' which makes label grow vertically
			// along with wrapping long text automatically
			Vector3 background_scale = Background.transform.localScale;
			// Scales the existing height rather than setting it, so each call multiplies again;
			// call Setup once per entry.
			background_scale.y *= TextLabel.relativeSize.y;
			Background.transform.localScale = background_scale;
		}

        if (this.PlayerInfo != null)
        {
            // Passing no batter hides the player block so a reused entry never shows a stale
            // player.
            if (batterData != null)
            {
                this.PlayerInfo.SetActive(true);

                if(this.PictureTexture != null)
                {
                    StartCoroutine(ImageLoader.LoadPlayerImage(batterData, this.PictureTexture));
                }

                if(this.PlayerNameLabel != null)
                {
                    this.PlayerNameLabel.text = string.Format("{0} {1}", batterData.Firstname, batterData.Lastname);
                }
            }
            else
            {
                this.PlayerInfo.SetActive(false);
            }
        }
	}
}
