using System;
using zenmetor.Telbeto;

/// <summary>
/// Looks up the opponent of a friend match by e-mail address and puts the opponent in the params.
/// </summary>
public class FindOpponentByEmailAction : FindOpponentByCredentialAction
{
	
	private System.Action<StartGameParams> _failureCallback;
	
	public FindOpponentByEmailAction (string email, StartGameParams pars, System.Action<StartGameParams> failureCallback)
		: base(PlayerCredentialType.EMAIL, email, "email", pars)
	{
		this._failureCallback = failureCallback;
	}
	
	protected override void OnNotFound()
	{
		if(this._failureCallback != null) {
			this._failureCallback(_pars);
		}
	}
}
