/*
 * Warns the player that they lack currency. The same popup serves hard and soft currency by
 * switching between the two icons. Set stores the buy callback; BuyAction invokes it with true,
 * plays a sound and dismisses, while CancelAction dismisses without calling it.
 */
using UnityEngine;
using System;

public class DialogNotEnoughCurrency : UIDialog 
{
	public UILabel		titleLabel;
	public UILabel		textLabel;

	public GameObject	hardCurrencyIcon;
    public GameObject	softCurrencyIcon;

    private Action<bool> _buyAction;
    
    public DialogNotEnoughCurrency()
    {
    }

	public void	Set(string title, string textInfo, bool bHardCurrency, Action<bool> buyAction)
	{
		if (titleLabel != null)
		{
			titleLabel.text = title;
		}

		if (textLabel != null)
		{
			textLabel.text = textInfo;
		}

		if (hardCurrencyIcon != null)
		{
			// The two icons are set to opposite states, so at most one is visible.
			hardCurrencyIcon.SetActive(bHardCurrency);
		}

		if (softCurrencyIcon != null)
		{
			softCurrencyIcon.SetActive(!bHardCurrency);
		}

        _buyAction = buyAction;
	}
	
	public void BuyAction()
    {		
		if (_buyAction != null)
        {
			// Cancel never calls the callback, so true is the only value it receives.
			_buyAction.Invoke(true);
        }

		AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero, true, false);

		if (controller)
			controller.Dismiss ();		
	}
	
	public void CancelAction()
	{
		if (controller)
			controller.Dismiss ();

		AppManager.Instance.GameSoundManager.PlayUISlide();
	}
}
