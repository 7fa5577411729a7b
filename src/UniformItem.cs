using System;
using UnityEngine;

/// <summary>
/// One uniform of the uniform browsers: the home and visiting versions, and whether the user owns
/// it. A tap hands the uniform to the click action, when one is given.
/// </summary>
public class UniformItem : MonoBehaviour
{
	public UniformView homeUniformView;
	public UniformView visitingUniformView;
	public GameObject ownedIndicator;

	private Uniform uniform;
	private Action<Uniform> clickAction;

	public void Set(Uniform _uniform, bool bOwned, Action<Uniform> _clickAction = null)
	{
		uniform = _uniform;
		clickAction = _clickAction;

		if (homeUniformView != null)
		{
			homeUniformView.Set(uniform.HomeUniform);
		}
		if (visitingUniformView != null)
		{
			visitingUniformView.Set(uniform.VisitingUniform);
		}
		if (ownedIndicator != null)
		{
			ownedIndicator.SetActive(bOwned);
		}
	}

	public void OnClick()
	{
		if (clickAction != null)
		{
			clickAction(uniform);
		}
	}
}
