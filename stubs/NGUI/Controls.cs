// Stand-in for NGUI's controls (NGUI UI library): UISlider, UIPopupList, UIInput, UIAnchor, UIButtonMessage, UIForwardEvents, UICamera, NGUITools.
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour
{
	float mValue = 1f;
	public float sliderValue { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UIPopupList : MonoBehaviour
{
	public delegate void OnSelectionChange(string item);

	public List<string> items = new List<string>();
	public OnSelectionChange onSelectionChange;
	string mSelection;

	// A changed selection goes to the delegate.
	public string selection
	{
		get { return mSelection; }
		set
		{
			if (mSelection == value) return;
			mSelection = value;
			if (onSelectionChange != null) onSelectionChange(value);
		}
	}
}

public class UIInput : MonoBehaviour
{
	public enum KeyboardType { Default, EmailAddress }

	string mText = "";
	public KeyboardType type = KeyboardType.Default;
	/// <summary>
	/// This is only stored here; in NGUI, selecting an input gives it keyboard focus.
	/// </summary>
	public bool selected { get; set; }
	public string text { get { return mText; } set { mText = value ?? ""; } }
}

// Screen anchoring has nothing to place without a renderer.
public class UIAnchor : MonoBehaviour
{
	public void Awake() { }
	public void Start() { }
	void Update() { }
}

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnPress, OnRelease, OnDoubleClick }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnClick() { if (trigger == Trigger.OnClick) Send(); }
	void OnDoubleClick() { if (trigger == Trigger.OnDoubleClick) Send(); }
	void OnPress(bool isPressed)
	{
		if ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease)) Send();
	}
	void Send()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		GameObject receiver = target != null ? target : gameObject;
		receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIForwardEvents : MonoBehaviour
{
	public GameObject target;

	void OnPress(bool pressed) { Forward("OnPress", pressed); }
	void OnClick() { Forward("OnClick", null); }
	void OnDrag(Vector2 delta) { Forward("OnDrag", delta); }
	void Forward(string message, object arg)
	{
		if (target != null) target.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}
}

public class UICamera : MonoBehaviour
{
	/// <summary>
	/// Nothing in this stub sets these, so they stay null and zero, whereas NGUI's UICamera fills
	/// them in while it handles input events.
	/// </summary>
	public static Camera currentCamera;
	public static Vector2 lastTouchPosition;
}

public static class NGUITools
{
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.gameObject.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}
}
