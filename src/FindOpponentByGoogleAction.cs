using System;
using zenmetor.Telbeto;

/// <summary>
/// Looks up the opponent of a friend match by Google ID and puts the opponent in the params.
/// </summary>
public class FindOpponentByGoogleAction : FindOpponentByCredentialAction
{
	
	private System.Action<bool> _failureCallback;
	
	public FindOpponentByGoogleAction (string googleID, StartGameParams pars, System.Action<bool> failureCallback)
		: base(PlayerCredentialType.GOOGLE, googleID, "google id", pars)
	{
		this._failureCallback = failureCallback;
	}
	
	protected override void OnNotFound()
	{
		if(this._failureCallback != null) {
			this._failureCallback(false);
		}
	}
}
