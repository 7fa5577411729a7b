using UnityEngine;

/// <summary>
/// A text-only log line whose background grows with the wrapped text.
/// </summary>
public class SmallLogEntry : MonoBehaviour 
{
    public GameObject Background;
    public UILabel TextLabel;

	public void Setup(string text)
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
			// Multiplies the current height, so a second Setup on the same entry would stretch it
			// again.
			background_scale.y *= TextLabel.relativeSize.y;
			Background.transform.localScale = background_scale;
		}
	}
}
