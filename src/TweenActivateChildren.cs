/*
 * NGUI tweener that switches target and all its descendants on whenever the tween factor is above
 * zero and off at zero, starting them hidden in Awake.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Activate Object")]
public class TweenActivateChildren : UITweener
{
	public GameObject target;

	void Awake(){
		target.SetActiveRecursively(false);
	}

	protected override void OnUpdate (float factor, bool isFinished)
	{
		if (factor > 0f)
		{
			if (!target.active)
			{
				target.SetActiveRecursively(true);
			}
		}
		else if (target.active)
		{
			target.SetActiveRecursively(false);
		}
	}
}
