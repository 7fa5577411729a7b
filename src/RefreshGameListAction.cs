using System;
using System.Collections.Generic;
using zenmetor;
using zenmetor.Telbeto;

/// <summary>
/// Rebuilds the user's game list from the meta data of every game group the user belongs to.
/// Finished games that are due for deletion are left out. The callback may be null.
/// </summary>
public class RefreshGameListAction : GameAction
{
	
	private System.Action<bool> _callback;
	
	public RefreshGameListAction (System.Action<bool> callback)
	{
		this._callback = callback;
	}
	
	public override void Start ()
	{
		base.Start ();
		
		if(LoginType.NONE == Telbeto.Instance.loginType) {
			LoggerSingleton<TelbeToLogger>.Error("Not Connected");
			this.Terminate();
			
			return;
		}
		
		Telbeto.Instance.GetMyGroups("Game", this.GetMyGroupsCallback);
	}
	
	private void GetMyGroupsCallback(GetMyGroupsMessage message)
	{
		bool success = true;
		
		if(zenmetor.Telbeto.ErrorCode.SUCCESS == message.response.status) {
			GameList gameList = new GameList();
			
			foreach(GroupInfo group in message.response.groups) {
				GameMetaData gameMetaData = LoadActiveGameAction.GameMetaDataFromAttributes(group.attributes);
				
				if(gameMetaData != null && false == gameMetaData.NeedsDeletion(Telbeto.Instance.GetUtcTime())) {
					gameList.Add(gameMetaData);
				}
			}
			
			AppManager.Instance.StorageManager.UserData.GameList = gameList;
			
			this.Finish();
		}
		else {
			UnityEngine.Debug.Log("Could not refresh game list: " + message.response.description);
			
			success = false;
			
			this.Terminate();
		}
		
		if(this._callback != null) {
			this._callback(success);
		}
	}
}
