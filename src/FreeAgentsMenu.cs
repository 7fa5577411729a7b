/*
 * Lists the store's free agents as rows in a one-column table and buys a player when one of a
 * row's currency buttons is pressed. Refresh rebuilds the table from the free-agent IDs and gives
 * each FreeAgentItem OnFreeAgentItemClick as its callback. A click stores the player, builds a
 * one-player pack and charges either the hard or the soft price, with the other currency's amount
 * set to 0. On success, OnApplyCurrencyDelta saves inactive player data, shows a summary dialog
 * and rebuilds the list.
 */
using UnityEngine;
using System.Collections.Generic;
using Zenmetor.Localization;

public class FreeAgentsMenu : ShellMenu 
{
	public GameObject freeAgentPrefab;
	public UIXTable table;

	/// <summary>
	/// Holds the player from the latest click; OnApplyCurrencyDelta reads it for the summary, so it
	/// must still hold the bought player when the result arrives.
	/// </summary>
	private PlayerData _playerDataToBuy;

	public override void Init()
	{
	}
	
	public override void OnEnter()
	{
		base.OnEnter();
		
		Refresh();
	}
	
	public override void OnExit()
	{
	}
	
	public override void Refresh()
	{
		List<string> freeAgents = AppManager.Instance.StoreManager.GetFreeAgentIds();
		
		// The table is cleared and given one column before rows are added; every row goes to
		// column 0, and the selection then starts at the first cell.
		table.Clear();
		table.AddColumn();
		Debug.Log("Elements in Free Agents list = " + freeAgents.Count);
		foreach(string playerId in freeAgents)
		{
			AddFreeAgentItem(playerId);
		}
		
		table.SetSelection(0,0,true);
	}

	private void AddFreeAgentItem(string playerId)
	{
		GameObject item = (GameObject)GameObject.Instantiate(freeAgentPrefab);
		if(item != null)
		{
			FreeAgentItem freeAgentItem = item.GetComponent<FreeAgentItem>();
			PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(playerId);
			// An instance without a FreeAgentItem component is never added to the table.
			if(freeAgentItem != null)
			{
				freeAgentItem.Set(playerData, OnFreeAgentItemClick);
				table.AddItem(item, 0, null);
			}
		}
	}

	private void OnFreeAgentItemClick(PlayerData player, ECurrencyType type)
	{
		Debug.Log ("Buying Free Agent");
		_playerDataToBuy = player;
		FreeAgentCost cost = AppManager.Instance.StoreManager.GetFreeAgentCost(player);
		List<PlayerData> players = new List<PlayerData>();
		players.Add(_playerDataToBuy);
		
		if(type == ECurrencyType.HARD)
		{
			// The soft amount comes before the hard amount, e.g. a hard purchase priced 50 passes
			// 0 and then 50.
			AppManager.Instance.StorageManager.PurchasePlayerPack(players, null, null, 0, cost.HardCurrencyPrice, OnApplyCurrencyDelta);
		}
		else
		{
			AppManager.Instance.StorageManager.PurchasePlayerPack(players, null, null, cost.SoftCurrencyPrice, 0, OnApplyCurrencyDelta);
		}
	}

	public void OnApplyCurrencyDelta(bool success)
	{
		// A failed purchase shows nothing and leaves the list as it is.
		if(success)
		{
			string message = "Purchase Completed\n\n" +
				"You got " + _playerDataToBuy.Firstname + " " + _playerDataToBuy.Lastname +  "\n" +
				_playerDataToBuy.PlayerPosition + ": " + _playerDataToBuy.OverallRating + "*" + "\n\n";
			
			if(_playerDataToBuy.IsBatter())
			{
				message += "Hit: " + _playerDataToBuy.HittingRating.ToString() + "\n";
				message += "Pow: " + _playerDataToBuy.PowerRating.ToString() + "\n";
				message += "Spd: " + _playerDataToBuy.SpeedRating.ToString() + "\n";
			}
			else
			{
				message += "Arm: " + _playerDataToBuy.ArmRating.ToString() + "\n";
				message += "Ctl: " + _playerDataToBuy.ControlRating.ToString() + "\n";
				message += "Stuff: " + _playerDataToBuy.StuffRating.ToString() + "\n";
			}
			
			AppManager.Instance.StorageManager.SaveInactivePlayersData(null);
			ShellManager.Instance.ShowNotificationDialog(message, OnNotificationClose);
			
			// Rebuilds the rows so the list reflects the store after the purchase.
			Refresh();
		}
	}
	
	public void OnNotificationClose(bool success)
	{
	}
}
