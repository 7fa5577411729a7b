using System;
using zenmetor.Telbeto;

/// <summary>
/// Looks up the opponent of a friend match by nickname and puts the opponent in the params.
/// </summary>
public class FindOpponentByNicknameAction : FindOpponentByCredentialAction
{
	
	private System.Action<bool> _failureCallback;
	
	public FindOpponentByNicknameAction (string nickname, StartGameParams pars, System.Action<bool> failureCallback)
		: base(PlayerCredentialType.NICKNAME, nickname, "nickname", pars)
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
