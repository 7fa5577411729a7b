/*
 * Start requests matchmaking players for the tournament's division rank. The reply handler drops
 * the user, keeps at most OPPONENTS players and sends one attribute request for each of them.
 * Every attribute reply counts down _pending and may add an opponent to _opponents or set _failed.
 * The last reply calls Done, which settles the action and the callback from that shared state.
 */
using System;
using System.Collections.Generic;
using zenmetor;
using zenmetor.Telbeto;

/// <summary>
/// Finds up to four bracket tournament opponents among the players of the tournament's division
/// (by division rank matchmaking score) and loads their teams. The callback gets null when no
/// opponent with a saved roster was found or a request failed.
/// </summary>
public class GetOpponentsForTournamentAction : GameAction
{
	/// <summary>
	/// Bracket size not counting the user, and the cap on players kept from the matchmaking reply.
	/// </summary>
	private const int OPPONENTS = 4;
	
	private BracketTournament _bracketTournament;
	
	private System.Action<List<UserDataForTournament>> _callback;
	
	private List<UserDataForTournament> _opponents = new List<UserDataForTournament>();
	
	/// <summary>
	/// Counts the attribute replies still outstanding. It is set once, before the requests go out,
	/// and lowered by each reply.
	/// </summary>
	private int _pending;
	
	/// <summary>
	/// Set by any failed attribute reply. One failure makes the whole lookup fail, even if other
	/// replies brought rosters.
	/// </summary>
	private bool _failed;
	
	public GetOpponentsForTournamentAction (BracketTournament bracketTournament, System.Action<List<UserDataForTournament>> callback)
	{
		this._bracketTournament = bracketTournament;
		this._callback = callback;
	}
	
	public override void Start ()
	{
		base.Start ();
	
		// Without a login the action ends before any request, and the callback is not called.
		if(zenmetor.Telbeto.LoginType.NONE == Telbeto.Instance.loginType) {
			LoggerSingleton<TelbeToLogger>.Error("Not Connected");
			this.Terminate();
			
			return;
		}
		
		long score = AppManager.Instance.StorageManager.UserData.GetBonusGameMatchScore(this._bracketTournament.DivisionRankID);
		
		// One more than needed, as the user may be among them.
		Telbeto.Instance.GetMatchmakingPlayers(SetDivisionRankForBonusGameMatchmakingAction.DIVISION_RANK_MATCHMAKING_ID, score, score, OPPONENTS + 1, this.OnGetMatchmakingPlayers);
	}
	
	private void OnGetMatchmakingPlayers(GetMatchmakingPlayersMessage message)
	{
		if(zenmetor.Telbeto.ErrorCode.SUCCESS != message.response.status) {
			Done(false);
			
			return;
		}
		
		List<zenmetor.Telbeto.PlayerInfo> players = message.response.players.FindAll(item => item.playerId != AppManager.Instance.StorageManager.UserData.ID);
		// Example: five players come back. If the user is not among them, the list is cut to the
		// first four. If the user is among them, four remain after filtering and nothing is cut.
		if(players.Count > OPPONENTS) {
			players.RemoveRange(OPPONENTS, players.Count - OPPONENTS);
		}
		
		if(players.Count == 0) {
			Done(false);
			
			return;
		}
		
		// Set before any request is sent, so a reply that arrives at once cannot bring the count
		// to zero while requests remain.
		this._pending = players.Count;
		foreach(zenmetor.Telbeto.PlayerInfo player in players) {
			Telbeto.Instance.GetAttributes(player.playerId, this.OnGetAttributes);
		}
	}
	
	private void OnGetAttributes(GetAttributesMessage message)
	{
		if(zenmetor.Telbeto.ErrorCode.SUCCESS == message.response.status) {
			List<PlayerAttribute> attributes = message.response.attributes;
			string roster = Value(attributes, ETelbeToPlayerAttributeKey.Roster);
			
			// A player who never saved a team can't be played against and is skipped.
			if(roster != null) {
				string upgrades = Value(attributes, ETelbeToPlayerAttributeKey.UpgradesOwned);
				string gameplan = Value(attributes, ETelbeToPlayerAttributeKey.GameplanData);
				string userProgression = Value(attributes, ETelbeToPlayerAttributeKey.UserProgressionData);
				
				this._opponents.Add(new UserDataForTournament(
					message.response.playerInfo.playerId,
					message.response.playerInfo.nickName,
					Serializable<RosterData>.FromXML(roster),
					upgrades != null ? Serializable<UpgradesOwned>.FromXML(upgrades) : new UpgradesOwned(),
					Value(attributes, ETelbeToPlayerAttributeKey.ActiveUniformID),
					gameplan != null ? Serializable<Gameplan>.FromXML(gameplan) : new Gameplan(),
					userProgression != null ? Serializable<UserProgressionData>.FromXML(userProgression) : new UserProgressionData()));
			}
		}
		else {
			this._failed = true;
		}
		
		// Every reply counts down, whether it failed, lacked a roster or added an opponent, and
		// the last one decides. Example: four replies, one without a roster and none failed, give
		// three opponents and success.
		this._pending--;
		if(this._pending == 0) {
			Done(!this._failed && this._opponents.Count > 0);
		}
	}
	
	/// <summary>
	/// Called once per run: by the matchmaking reply when it fails or leaves no players, and
	/// otherwise by the last attribute reply.
	/// </summary>
	private void Done(bool success)
	{
		if(success) {
			this.Finish();
		}
		else {
			this.Terminate();
		}
		
		if(this._callback != null) {
			this._callback(success ? this._opponents : null);
		}
	}
	
	/// <summary>
	/// Finds the attribute whose name is the key's enum name. A missing attribute and a null value
	/// both give null, which callers treat as not saved.
	/// </summary>
	private string Value(List<PlayerAttribute> attributes, ETelbeToPlayerAttributeKey key)
	{
		PlayerAttribute attribute = attributes.Find(item => item.name == key.ToString());
		
		if(attribute == null || attribute.value == null) {
			return null;
		}
		
		return attribute.value.ToString();
	}
}
