/*
 * Builds a new game from the opponent's player attributes carried in StartGameParams and registers
 * it as a Telbeto group. Start pulls the opponent's attributes by name, deserializes the ones
 * present from XML and substitutes defaults for the rest. It then calls GameManager.CreateGame
 * with one of three argument layouts chosen by match type. The game and its metadata are
 * compressed into group attributes and sent with CreateGroup. CreateGroupCallback writes the game,
 * or null, back to _pars.GameData before invoking the callback.
 */
using System;
using System.Collections.Generic;
using zenmetor;
using zenmetor.Telbeto;

public class CreateGameFromAttributesAction : GameAction
{
	
	private System.Action<bool> _callback;
	
	private GameData _gameData;
	
	/// <summary>
	/// Shared with the caller: the action reads opponent data and settings from it and writes the
	/// created game into its GameData on completion.
	/// </summary>
	private StartGameParams _pars;
	
	public CreateGameFromAttributesAction (StartGameParams pars, System.Action<bool> callback = null)
	{
		this._callback = callback;
		_pars = pars;
	}
	
	public override void Start ()
	{
		base.Start ();
		
		UnityEngine.Debug.Log("Creating game from opponent attributes ... ");
		
		if(LoginType.NONE == Telbeto.Instance.loginType) {
			LoggerSingleton<TelbeToLogger>.Error("Not Connected");
			this.Terminate();
			return;
		}
		
		// Attributes are matched on the enum member's name, so Find returns null for any key whose
		// name is not present in OpponentAttributes.
		PlayerAttribute oppRoster = _pars.OpponentAttributes.Find(item => item.name == ETelbeToPlayerAttributeKey.Roster.ToString());
		PlayerAttribute oppFranchiseRosterAttr = _pars.OpponentAttributes.Find(item => item.name == ETelbeToPlayerAttributeKey.FranchiseRosterData.ToString());
		PlayerAttribute oppActiveUniformIDAttr = _pars.OpponentAttributes.Find(item => item.name == ETelbeToPlayerAttributeKey.ActiveUniformID.ToString());

		FranchiseRosterData oppFranchiseRoster = null;
		if (oppFranchiseRosterAttr != null) {
			oppFranchiseRoster = Serializable<FranchiseRosterData>.FromXML(oppFranchiseRosterAttr.value.ToString());
		} else {
			oppFranchiseRoster = null;
		}

		// A missing uniform attribute falls back to uniform ID "1".
		string oppuniformId = null;
		if (oppActiveUniformIDAttr == null) {
			oppuniformId = "1";
		} else {
			oppuniformId = oppActiveUniformIDAttr.value.ToString();
		}
		// A missing upgrades or gameplan attribute gets a fresh object, while a missing franchise
		// roster or progression stays null. The roster has no fallback and is deserialized in
		// every branch.
		PlayerAttribute oppUpgradesData = _pars.OpponentAttributes.Find(item => item.name == ETelbeToPlayerAttributeKey.UpgradesOwned.ToString());
		UpgradesOwned oppUpgrades = null;
		if (oppUpgradesData != null) {
			oppUpgrades = Serializable<UpgradesOwned>.FromXML(oppUpgradesData.value.ToString());
		} else {
			oppUpgrades = new UpgradesOwned();
		}
		
		PlayerAttribute oppGameplanData = _pars.OpponentAttributes.Find(item => item.name == ETelbeToPlayerAttributeKey.GameplanData.ToString());
		Gameplan opponentGameplan = null;
		if (oppGameplanData != null) {
			opponentGameplan = Serializable<Gameplan>.FromXML(oppGameplanData.value.ToString());
		} else {
			opponentGameplan = new Gameplan();
		}
		
		PlayerAttribute oppUPData = _pars.OpponentAttributes.Find(item => item.name == ETelbeToPlayerAttributeKey.UserProgressionData.ToString());
		UserProgressionData oppUP = null;
		if (oppUPData != null) {
			oppUP = Serializable<UserProgressionData>.FromXML(oppUPData.value.ToString());
		} else {
			oppUP = null;
		}
		// In both simulation branches the opponent's data is passed first and the user's second,
		// the reverse of the default branch.
		if (_pars.MatchType == MatchType.Simulation) {
			_gameData = AppManager.Instance.GameManager.CreateGame(
				_pars.MatchType,
				_pars.OpponentID,
				_pars.OpponentNickName,
				Serializable<RosterData>.FromXML(oppRoster.value.ToString()),
				null, // No FRD for opponents in simulation mode
				oppUpgrades,
				opponentGameplan,
				AppManager.Instance.StorageManager.Configuration.Uniforms.GetByID(oppuniformId),
				oppUP,
				AppManager.Instance.StorageManager.UserData.ID,
				AppManager.Instance.StorageManager.UserData.Name,
				AppManager.Instance.StorageManager.UserData.RosterData,
				AppManager.Instance.StorageManager.UserData.FranchiseRosterData,
				AppManager.Instance.StorageManager.UserData.UpgradesOwned,
				AppManager.Instance.StorageManager.UserData.Gameplan,
				AppManager.Instance.StorageManager.UserData.ActiveUniform,
				AppManager.Instance.StorageManager.UserData.UserProgressionData,
				null,
				System.DateTime.MaxValue
				);
			// FullSimulation false gives a quick game whose scoreboard starts at inning 9;
			// FullSimulation true leaves the inning as CreateGame set it.
			_gameData.QuickBonusGameLength = !_pars.FullSimulation;
			_gameData.SimulatePartsOfGame = true;
			// Only the Simulation branch sets SettingUpGame.
			AppManager.Instance.SettingUpGame = true;
			if (_gameData.QuickBonusGameLength) _gameData.Scoreboard.Inning = 9;
		} else if (_pars.MatchType == MatchType.LeagueSimulation) {
			string opponentName;
			// A non-null OverrideOpponentName replaces the nickname passed for the opponent.
			if(this._pars.OverrideOpponentName != null) {
				opponentName = this._pars.OverrideOpponentName;
			}
			else {
				opponentName = _pars.OpponentNickName;
			}
			// League games carry the league ID and the expiry from _pars, whereas the other
			// branches pass null and DateTime.MaxValue.
			_gameData = AppManager.Instance.GameManager.CreateGame(
				_pars.MatchType,
				_pars.OpponentID,
				opponentName,
				Serializable<RosterData>.FromXML(oppRoster.value.ToString()),
				null, // No FRD for opponents in simulation mode
				oppUpgrades,
				opponentGameplan,
				AppManager.Instance.StorageManager.Configuration.Uniforms.GetByID(oppuniformId),
				oppUP,
				AppManager.Instance.StorageManager.UserData.ID,
				AppManager.Instance.StorageManager.UserData.Name,
				AppManager.Instance.StorageManager.UserData.RosterData,
				AppManager.Instance.StorageManager.UserData.FranchiseRosterData,
				AppManager.Instance.StorageManager.UserData.UpgradesOwned,
				AppManager.Instance.StorageManager.UserData.Gameplan,
				AppManager.Instance.StorageManager.UserData.ActiveUniform,
				AppManager.Instance.StorageManager.UserData.UserProgressionData,
				_pars.LeagueID,
				_pars.DateTimeAutoExpire
				);
			_gameData.QuickBonusGameLength = false;
			_gameData.SimulatePartsOfGame = true;
		} else {
			// Non-simulation matches put the user first and include the opponent's franchise
			// roster, which may be null.
			_gameData = AppManager.Instance.GameManager.CreateGame(
				_pars.MatchType,
				AppManager.Instance.StorageManager.UserData.ID,
				AppManager.Instance.StorageManager.UserData.Name,
				AppManager.Instance.StorageManager.UserData.RosterData,
				AppManager.Instance.StorageManager.UserData.FranchiseRosterData,
				AppManager.Instance.StorageManager.UserData.UpgradesOwned,
				AppManager.Instance.StorageManager.UserData.Gameplan,
				AppManager.Instance.StorageManager.UserData.ActiveUniform,
				AppManager.Instance.StorageManager.UserData.UserProgressionData,
				_pars.OpponentID,
				_pars.OpponentNickName,
				Serializable<RosterData>.FromXML(oppRoster.value.ToString()),
				oppFranchiseRoster,
				oppUpgrades,
				opponentGameplan,
				AppManager.Instance.StorageManager.Configuration.Uniforms.GetByID(oppuniformId),
				oppUP,
				null,
				System.DateTime.MaxValue
				);
		}

		// Set before the attributes are built, so the Compressed group attribute below reads true.
		_gameData.Compressed = true;

		List<zenmetor.Telbeto.GroupAttribute> groupAttributes = new List<zenmetor.Telbeto.GroupAttribute>();
		GroupAttribute isCompressedGroup = new GroupAttribute();
		isCompressedGroup.name = ETelbeToGroupAttributeKey.Compressed.ToString();
		isCompressedGroup.value = _gameData.Compressed;
		groupAttributes.Add(isCompressedGroup);
		GroupAttribute metaDataGroup = new GroupAttribute();
		metaDataGroup.name = ETelbeToGroupAttributeKey.GameMetaDataCompressed.ToString();
		// The metadata XML and the full game XML are each compressed with
		// DataCompression.CompressString. ToMetaData is called again below for the next-turn user
		// ID.
		metaDataGroup.value = DataCompression.CompressString(_gameData.ToMetaData().ToXML());
		groupAttributes.Add(metaDataGroup);
		GroupAttribute gameDataGroup = new GroupAttribute();
		gameDataGroup.name = ETelbeToGroupAttributeKey.GameDataCompressed.ToString();
		gameDataGroup.value = DataCompression.CompressString(_gameData.ToXML());
		groupAttributes.Add(gameDataGroup);
		GroupAttribute userNextTurnIDGroup = new GroupAttribute();
		userNextTurnIDGroup.name = ETelbeToGroupAttributeKey.NextTurnUserId.ToString();
		userNextTurnIDGroup.value = _gameData.ToMetaData().UserNextTurnID;
		groupAttributes.Add(userNextTurnIDGroup);

		// The game's ID names the group, and the group is deleted if its owner abandons it.
		Telbeto.Instance.CreateGroup(_gameData.ID, "Game", groupAttributes, true, CreateGroupRequest.OwnerAbandonBehaviour.DELETE_GROUP, this.CreateGroupCallback);

	}
	
	private void CreateGroupCallback(zenmetor.Telbeto.CreateGroupMessage message)
	{
		bool success = true;
		
		if(zenmetor.Telbeto.ErrorCode.SUCCESS == message.response.status) {
			UnityEngine.Debug.Log("Created game(group).");
			
			_pars.GameData = _gameData;
			
			this.Finish();
		}
		else {
			
			success = false;
			
			UnityEngine.Debug.Log("Could not create game(group)");

			// Clearing GameData on failure means a failed create leaves no game on _pars.
			_pars.GameData = null;
			
			this.Terminate();
		}
		
		if(this._callback != null) {
			this._callback(success);
		}
	}
}
