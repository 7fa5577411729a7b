/*
 * Sends functionName, with userParam as its argument, to target (or to this object if none is set)
 * either on press or on a release that isn't a drag.
 */
using UnityEngine;

/// <summary>
/// Very simple script that will send a function call to the specified game object.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Message With Parameter")]
public class UIButtonMessageWithParam : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnPressTrue,
	}
	
	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public object userParam;
	
	private float dragDistanceSqr = 0f;
	private Vector2 firstTouch = new Vector2();
	private float dragThreshold = 20f;

	void Start () { }

	void OnPress (bool pressed)
	{
		if (pressed)
		{
			// The press point is stored in world space, and the drag total restarts for each
			// press.
			firstTouch = UICamera.currentCamera.ScreenToWorldPoint(UICamera.lastTouchPosition);
			dragDistanceSqr = 0f;
			if (trigger == Trigger.OnPressTrue && enabled) Send();
		}
		else
		{
			if (trigger == Trigger.OnClick)
			{
				Vector2 nowTouch = UICamera.currentCamera.ScreenToWorldPoint(UICamera.lastTouchPosition);
				// A click counts only if the release lies within 20 units of the press point on
				// each axis and the accumulated squared drag stays under 400.
				if (Mathf.Abs(firstTouch.x - nowTouch.x) < dragThreshold &&
					Mathf.Abs(firstTouch.y - nowTouch.y) < dragThreshold &&
					dragDistanceSqr < dragThreshold*dragThreshold &&
					enabled) Send();
			}
			
			// Moves the stored point far away, so a release without a new press fails the distance
			// test.
			firstTouch.x = -10000;
		}
		
		
	}

	void OnDrag(Vector2 delta)
	{
		// Squared deltas are summed per event rather than taken over the total path, so two
		// 15-unit drags give 225 + 225 = 450, which is already past the 400 limit.
		dragDistanceSqr += delta.sqrMagnitude;
	}
	
	void Send ()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		if (target == null) target = gameObject;
		target.SendMessage(functionName, userParam, SendMessageOptions.DontRequireReceiver);
	}
}
