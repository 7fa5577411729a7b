using System;
using zenmetor.Telbeto;

/// <summary>
/// Looks up the opponent of a friend match by Facebook ID and puts the opponent in the params.
/// </summary>
public class FindOpponentByFacebookAction : FindOpponentByCredentialAction
{
	
	private System.Action<bool> _failureCallback;
	
	public FindOpponentByFacebookAction (string facebookId, StartGameParams pars, System.Action<bool> failureCallback)
		: base(PlayerCredentialType.FACEBOOK, facebookId, "facebook id", pars)
	{
		this._failureCallback = failureCallback;
	}
	
	protected override void OnFound()
	{
		_pars.MatchType = MatchType.Friend;
	}
	
	protected override void OnNotFound()
	{
		if(this._failureCallback != null) {
			this._failureCallback(false);
		}
	}
}
