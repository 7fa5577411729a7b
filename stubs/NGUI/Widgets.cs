// Stand-in for NGUI's widgets (NGUI UI library): UIWidget, UILabel, UISprite, UITexture, UIPanel, UIAtlas, UIFont hold their state, no drawing.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	Color mColor = Color.white;

	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public virtual Material material { get; set; }
	public virtual Texture mainTexture { get; set; }
	public virtual Vector2 relativeSize { get { return new Vector2(1f, 1f); } }
	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	string mText = "";
	LocalizedText mLocalizedText;

	public string text { get { return mText; } set { mText = value ?? ""; } }
	public LocalizedText localizedText { get { return mLocalizedText ?? (mLocalizedText = new LocalizedText(this)); } }
	// Text size in character cells: longest line by number of lines.
	public override Vector2 relativeSize
	{
		get
		{
			string[] lines = mText.Split('\n');
			int longest = 0;
			foreach (string line in lines) longest = Mathf.Max(longest, line.Length);
			return new Vector2(longest, lines.Length);
		}
	}
}

// The label's localization hook: the key shown, translated through the string table.
public class LocalizedText
{
	readonly UILabel mLabel;
	string mId;

	public LocalizedText(UILabel label) { mLabel = label; }
	public string Id { get { return mId; } set { mId = value; mLabel.text = Zenmetor.Localization.Strings.GetString(value); } }
}

public class UISprite : UIWidget
{
	public UIAtlas atlas { get; set; }
	public string spriteName { get; set; }
	float mFillAmount = 1f;
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UITexture : UIWidget
{
	// A texture widget shows its size as the texture's size.
	public override void MakePixelPerfect()
	{
		Texture tex = mainTexture;
		if (tex != null) transform.localScale = new Vector3(tex.width, tex.height, 1f);
	}
}

public class UIPanel : MonoBehaviour
{
	float mAlpha = 1f;
	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}

public class UIAtlas : MonoBehaviour
{
	public class Sprite
	{
		public string name = "Unity Bug";
	}

	List<Sprite> mSprites = new List<Sprite>();
	public List<Sprite> spriteList { get { return mSprites; } set { mSprites = value; } }
}

public class UIFont : MonoBehaviour
{
	public UIFont replacement { get; set; }
}
