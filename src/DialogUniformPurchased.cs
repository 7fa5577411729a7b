/*
 * Confirms a uniform purchase by showing fixed headings, the uniform's ID and its home and
 * visiting looks. OK reports true to the stored callback, plays a slide sound and dismisses.
 */
using System;
using System.Text;
using UnityEngine;
using Zenmetor.Localization;

public class DialogUniformPurchased : UIDialog
{
	public	UILabel			_title;
	public	UILabel			_youGot;
	public	UILabel			_itemInfo;
	
	public	UniformView		HomeUniformView;
	public	UniformView		VisitingUniformView;

	Action<bool>			_okAction = null;
	
	public void Set(Uniform uniform, Action<bool> okAction)
	{
		if( _title != null )
		{
			_title.text = Strings.GetString("UNIFORM PURCHASED!");
		}
		if( _youGot != null )
		{
			_youGot.text = Strings.GetString("You Got:");
		}
		if( _itemInfo != null )
		{
			_itemInfo.text = uniform.ID;
		}

		if( HomeUniformView != null )
		{
			HomeUniformView.Set(uniform.HomeUniform);
		}
		if( VisitingUniformView != null )
		{
			VisitingUniformView.Set(uniform.VisitingUniform);
		}
		
		this._okAction = okAction;
	}
	
	/// <summary>
	/// The callback is only ever given true here.
	/// </summary>
	public void OKAction()
	{
		if (this._okAction != null)
		{
			this._okAction(true);
		}
		
		AppManager.Instance.GameSoundManager.PlayUISlide();
				
		if (controller)
		{
			controller.Dismiss();
		}
	}
}
