/*
 * Tints up to eight optional sprites with colours read from one UniformData; a missing sprite is
 * skipped and a null uniform leaves every sprite's colour unchanged.
 */
using UnityEngine;

/// <summary>
/// Flat picture of a uniform: each sprite takes the colour of its part of the uniform.
/// </summary>
public class UniformView : MonoBehaviour
{
	public UISprite capGeneral;
	public UISprite capBrim;
	public UISprite capLogo;
	public UISprite jerseyGeneral;
	public UISprite jerseySleeves;
	public UISprite jerseyLogo;
	public UISprite jerseyNumber;
	public UISprite pants;

	public void Set(UniformData uniform)
	{
		if (uniform == null)
		{
			return;
		}

		// Trim, undershirt, outline and pants trim colours have no sprite here, so they do not
		// show in this view.
		SetColor(capGeneral, uniform.CapGeneralColor32);
		SetColor(capBrim, uniform.CapBrimColor32);
		SetColor(capLogo, uniform.CapLogoColor32);
		SetColor(jerseyGeneral, uniform.JerseyGeneralColor32);
		SetColor(jerseySleeves, uniform.JerseySleevesColor32);
		SetColor(jerseyLogo, uniform.JerseyLogoColor32);
		SetColor(jerseyNumber, uniform.JerseyNumberColor32);
		SetColor(pants, uniform.PantsGeneralColor32);
	}

	private static void SetColor(UISprite sprite, Color32 color)
	{
		if (sprite != null)
		{
			sprite.color = color;
		}
	}
}
