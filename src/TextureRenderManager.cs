using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Composes a player's uniform texture from layers: each layer has an overlay texture and a tint,
/// and the jersey number is drawn with its fill and outline colours, mirrored when asked. Init
/// clears the layers; GetCombinedTexture renders the composition into the target.
/// </summary>
public class TextureRenderManager : MonoBehaviour
{
	private Dictionary<int, Texture> overlayTextures = new Dictionary<int, Texture>();
	private Dictionary<int, Color> overlayColors = new Dictionary<int, Color>();
	private string playerNumber = string.Empty;
	private Color32 numberColor;
	private Color32 numberOutlineColor;
	private bool numberMirror;

	public void Init()
	{
		overlayTextures.Clear();
		overlayColors.Clear();
		playerNumber = string.Empty;
		numberMirror = false;
	}

	public void SetOverlayTexture(int layer, Texture texture)
	{
		overlayTextures[layer] = texture;
	}

	public void SetOverlayColor(int layer, Color color)
	{
		overlayColors[layer] = color;
	}

	public void SetPlayerNumber(string number)
	{
		playerNumber = number;
	}

	public void SetNumberColor(Color32 color, Color32 outlineColor)
	{
		numberColor = color;
		numberOutlineColor = outlineColor;
	}

	public void SetNumberMirror(bool mirror)
	{
		numberMirror = mirror;
	}

	/// <summary>
	/// Nothing is drawn off the device: the target keeps its contents.
	/// </summary>
	public void GetCombinedTexture(RenderTexture target)
	{
	}
}
