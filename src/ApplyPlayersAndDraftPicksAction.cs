/*
 * Applies a batch of acquired players and draft-pick changes to local UserData, then saves roster,
 * inactive players, franchise roster and draft pick inventory to Telbeto in one request. A null
 * input list is skipped. OnSaveData finishes or terminates and reports to the optional callback,
 * and the local changes stay in place either way.
 */
using System;
using System.Collections.Generic;

using zenmetor;
using zenmetor.Telbeto;
using UnityEngine;

public class ApplyPlayersAndDraftPicksAction : GameAction
{
	private List<PlayerData> playersToAdd;
	private List<DraftPick> draftPicksToAdd;
	private List<DraftPick> draftPicksToRemove;

	private System.Action<bool> _callback;
	

	public ApplyPlayersAndDraftPicksAction (List<PlayerData> playersToAdd, List<DraftPick> draftPicksToAdd, List<DraftPick> draftPicksToRemove, System.Action<bool> callback = null)
	{
		this._callback = callback;
		
		this.playersToAdd = playersToAdd;
		this.draftPicksToAdd = draftPicksToAdd;
		this.draftPicksToRemove = draftPicksToRemove;
	}
	
	public override void Start ()
	{
		base.Start ();
		// UserData is read before the login check, but nothing is changed until that check passes.
		UserData userData = AppManager.Instance.StorageManager.UserData;
	
		if(zenmetor.Telbeto.LoginType.NONE == Telbeto.Instance.loginType) {
			LoggerSingleton<TelbeToLogger>.Error("Not Connected");
			this.Terminate();
			return;
		}

		if(this.playersToAdd != null) {
			foreach (var player in this.playersToAdd) {
				// Each player ID goes onto the inactive list before AddNewlyAcquiredPlayerToTeam
				// runs; the position type it reports through its out parameter is not used.
				userData.InactivePlayers.PlayerIds.Add(player.ID);
				ERosterPositionType activatedProspectType;
				userData.AddNewlyAcquiredPlayerToTeam(player.ID, out activatedProspectType);
			}
		}

		if(this.draftPicksToAdd != null) {
			foreach (var draftPick in this.draftPicksToAdd) {
				userData.DraftPicksOwned.Items.Add(draftPick);
			}
		}

		// Removals run after additions, so a pick that appears in both lists is added and then
		// popped by ID.
		if(this.draftPicksToRemove != null) {
			foreach (var draftPick in this.draftPicksToRemove) {
				// Pop takes the pick's ID, whereas the additions store the DraftPick objects
				// themselves.
				userData.DraftPicksOwned.Pop(draftPick.ID);
			}
		}
		
		// All four attributes are built from the already updated userData, so the request carries
		// every change made above.
		List<zenmetor.Telbeto.PlayerAttribute> playerAttributes = new List<zenmetor.Telbeto.PlayerAttribute>();

		zenmetor.Telbeto.PlayerAttribute rosterPlayerAttribute = TelbeToAttribute.RosterAttribute(userData);
		playerAttributes.Add(rosterPlayerAttribute);
		
		zenmetor.Telbeto.PlayerAttribute inactivePlayersAttribute = TelbeToAttribute.InactivePlayersAttribute(userData);
		playerAttributes.Add(inactivePlayersAttribute);
		
		zenmetor.Telbeto.PlayerAttribute franchisePlayerAttribute = TelbeToAttribute.FranchiseRosterDataAttribute(userData);
		playerAttributes.Add(franchisePlayerAttribute);
		
		zenmetor.Telbeto.PlayerAttribute draftPickInventoryPlayerAttribute = TelbeToAttribute.DraftPicksOwnedAttribute(userData);
		playerAttributes.Add(draftPickInventoryPlayerAttribute);

		Telbeto.Instance.SetAttributes(Telbeto.Instance.playerInfo.playerId, playerAttributes, this.OnSaveData);
	}
	
	private void OnSaveData (zenmetor.Telbeto.SetAttributesMessage message)
	{	
		bool success = true;
		
		if(zenmetor.Telbeto.ErrorCode.SUCCESS == message.response.status) {
			this.Finish();
		}
		else {			
			success = false;
			
			this.Terminate();
		}
		
		if(this._callback != null) {
			this._callback(success);
		}
	}
}
