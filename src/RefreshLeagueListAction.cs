/*
 * Fetches the user's League groups from the server and, on success, stores a new league list with
 * one LeagueData built from each group. When not logged in, Start terminates the action without
 * calling the callback. Otherwise the server reply drives GetMyGroupsCallback, which finishes or
 * terminates before reporting success.
 */
using System;
using System.Collections.Generic;
using zenmetor;
using zenmetor.Telbeto;

/// <summary>
/// Rebuilds the user's league list from the league groups the user belongs to, as the custom game
/// server keeps them: the league's type, start and expiration times, and each member's league user
/// data as XML under the member's ID.
/// </summary>
public class RefreshLeagueListAction : GameAction
{
	
	private System.Action<bool> _callback;
	
	public RefreshLeagueListAction (System.Action<bool> callback)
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
		
		Telbeto.Instance.GetMyGroups("League", this.GetMyGroupsCallback);
	}
	
	private void GetMyGroupsCallback(GetMyGroupsMessage message)
	{
		bool success = true;
		
		if(zenmetor.Telbeto.ErrorCode.SUCCESS == message.response.status) {
			LeagueList leagueList = new LeagueList();
			
			foreach(GroupInfo group in message.response.groups) {
				LeagueData leagueData = new LeagueData();
				leagueData.LeagueId = group.groupId;
				leagueData.LeagueTypeId = (string)Value(group, "LeagueTypeId");
				// Only the presence of a StartTime attribute counts; its value is not read.
				leagueData.LeagueStarted = Value(group, "StartTime") != null;
				// With no ExpirationTime attribute, MaxValue stays and the league never expires.
				leagueData.ExpirationDateTime = System.DateTime.MaxValue;
				if(Value(group, "ExpirationTime") != null) {
					// RoundtripKind keeps the Kind the string states, so a time ending in Z parses
					// as UTC.
					leagueData.ExpirationDateTime = System.DateTime.Parse((string)Value(group, "ExpirationTime"), null, System.Globalization.DateTimeStyles.RoundtripKind);
				}
				
				leagueData.LeagueUserDataDictionary = new Dictionary<string, LeagueUserData>();
				foreach(zenmetor.Telbeto.PlayerInfo member in group.members) {
					// Members without an attribute under their own ID are left out of the
					// dictionary.
					object leagueUserDataXML = Value(group, member.playerId);
					if(leagueUserDataXML != null) {
						leagueData.LeagueUserDataDictionary[member.playerId] = Serializable<LeagueUserData>.FromXML((string)leagueUserDataXML);
					}
				}
				
				leagueList.Add(leagueData);
			}
			
			AppManager.Instance.StorageManager.UserData.LeagueList = leagueList;
			
			this.Finish();
		}
		else {
			UnityEngine.Debug.Log("Could not refresh league list: " + message.response.description);
			
			success = false;
			
			this.Terminate();
		}
		
		if(this._callback != null) {
			this._callback(success);
		}
	}
	
	/// <summary>
	/// Returns the value of the first attribute with this name, or null when the group has none.
	/// </summary>
	private object Value(GroupInfo group, string name)
	{
		GroupAttribute attribute = group.attributes.Find(item => item.name == name);
		return attribute != null ? attribute.value : null;
	}
}
