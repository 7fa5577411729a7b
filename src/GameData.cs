using System;
using System.Xml.Serialization;

/// <summary>
/// A whole game as stored on the server: both sides, the scoreboard, the inning logs and the
/// flags of the turn flow. The visiting side bats in the Top and End halves, the home side in the
/// Middle and Bottom halves, and the side about to bat has the next turn. In simulated games
/// (SimulatePartsOfGame) the user plays the home side and every turn is his.
/// </summary>
[Serializable]
[XmlTypeAttribute("GameData")]
public partial class GameData : Serializable<GameData>
{
	/// <summary>
	/// The last inning of a game of any length (short and quick games start later, not end sooner).
	/// </summary>
	public const int LAST_REGULATION_INNING = 9;

	public GameData()
	{
		Scoreboard = new ScoreboardData();
		SavedHitResult = BaseballSim.EHitResult.None;
		DateTimeAutoExpire = DateTime.MaxValue;
	}

	[XmlAttributeAttribute("ID")] public string ID { get; set; }
	[XmlAttributeAttribute("Matchup")] public MatchType Matchup { get; set; }
	[XmlAttributeAttribute("LeagueID")] public string LeagueID { get; set; }
	[XmlAttributeAttribute("Complete")] public bool Complete { get; set; }
	[XmlAttributeAttribute("Compressed")] public bool Compressed { get; set; }
	[XmlAttributeAttribute("WinnerID")] public string WinnerID { get; set; }
	[XmlAttributeAttribute("ResignedBy")] public string ResignedBy { get; set; }
	[XmlAttributeAttribute("LastUpdatedTime")] public DateTime LastUpdatedTime { get; set; }
	[XmlAttributeAttribute("DateTimeAutoExpire")] public DateTime DateTimeAutoExpire { get; set; }
	[XmlAttributeAttribute("NeedToExpireFor")] public string NeedToExpireFor { get; set; }
	[XmlAttributeAttribute("RestrictGameFromShowingUpInHistoryMenu")] public bool RestrictGameFromShowingUpInHistoryMenu { get; set; }

	[XmlAttributeAttribute("IsTutorial")] public bool IsTutorial { get; set; }
	[XmlAttributeAttribute("TutorialStep")] public int TutorialStep { get; set; }
	[XmlAttributeAttribute("ShortGameLength")] public bool ShortGameLength { get; set; }
	[XmlAttributeAttribute("QuickBonusGameLength")] public bool QuickBonusGameLength { get; set; }
	[XmlAttributeAttribute("SimulatePartsOfGame")] public bool SimulatePartsOfGame { get; set; }
	[XmlAttributeAttribute("UseHandicaps")] public bool UseHandicaps { get; set; }

	[XmlAttributeAttribute("HomeTeamDivisionRank")] public int HomeTeamDivisionRank { get; set; }
	[XmlAttributeAttribute("VisitingTeamDivisionRank")] public int VisitingTeamDivisionRank { get; set; }
	[XmlAttributeAttribute("HomeTeamUserDataFirstTurnUpdate")] public bool HomeTeamUserDataFirstTurnUpdate { get; set; }
	[XmlAttributeAttribute("VisitingTeamUserDataFirstTurnUpdate")] public bool VisitingTeamUserDataFirstTurnUpdate { get; set; }
	[XmlAttributeAttribute("HomeTeamUserDataPostGameUpdate")] public bool HomeTeamUserDataPostGameUpdate { get; set; }
	[XmlAttributeAttribute("VisitingTeamUserDataPostGameUpdate")] public bool VisitingTeamUserDataPostGameUpdate { get; set; }

	[XmlAttributeAttribute("SavedHitResult")] public BaseballSim.EHitResult SavedHitResult { get; set; }
	[XmlAttributeAttribute("DataSavedWhenHitResultDetermined")] public bool DataSavedWhenHitResultDetermined { get; set; }

	/// <summary>
	/// Set while the game has changes not yet stored; not saved.
	/// </summary>
	[XmlIgnore] public bool IsDirtyAndNeedsSave { get; set; }

	[XmlElementAttribute("HomeTeam")] public TeamData HomeTeam { get; set; }
	[XmlElementAttribute("VisitingTeam")] public TeamData VisitingTeam { get; set; }
	[XmlElementAttribute("HomeTeamUniform")] public UniformData HomeTeamUniform { get; set; }
	[XmlElementAttribute("VisitingTeamUniform")] public UniformData VisitingTeamUniform { get; set; }
	[XmlElementAttribute("Scoreboard")] public ScoreboardData Scoreboard { get; set; }
	[XmlElementAttribute("CurrentInningLog")] public InningLogEntry CurrentInningLog { get; set; }
	[XmlElementAttribute("LastInningLog")] public InningLogEntry LastInningLog { get; set; }

	private bool IsVisitingTeamBatting()
	{
		return Scoreboard.InningHalf != EInningHalf.Middle && Scoreboard.InningHalf != EInningHalf.Bottom;
	}

	[XmlIgnore] public TeamData BattingTeam { get { return IsVisitingTeamBatting() ? VisitingTeam : HomeTeam; } }
	[XmlIgnore] public TeamData PitchingTeam { get { return IsVisitingTeamBatting() ? HomeTeam : VisitingTeam; } }
	[XmlIgnore] public UniformData BattingTeamUniform { get { return IsVisitingTeamBatting() ? VisitingTeamUniform : HomeTeamUniform; } }
	[XmlIgnore] public UniformData PitchingTeamUniform { get { return IsVisitingTeamBatting() ? HomeTeamUniform : VisitingTeamUniform; } }

	[XmlIgnore]
	public PlayerData BatterData
	{
		get
		{
			TeamData batting = BattingTeam;
			return AppManager.Instance.StorageManager.PlayerDataList.getByID(batting.BattingOrder[batting.NextBatterSlot]);
		}
	}

	[XmlIgnore] public PlayerData PitcherToUseForUniformTexture { get { return AppManager.Instance.StorageManager.PlayerDataList.getByID(PitchingTeam.Pitcher); } }
	[XmlIgnore] public PlayerData PlayerOnFirstData { get { return AppManager.Instance.StorageManager.PlayerDataList.getByID(Scoreboard.PlayerOnFirst); } }
	[XmlIgnore] public PlayerData PlayerOnSecondData { get { return AppManager.Instance.StorageManager.PlayerDataList.getByID(Scoreboard.PlayerOnSecond); } }
	[XmlIgnore] public PlayerData PlayerOnThirdData { get { return AppManager.Instance.StorageManager.PlayerDataList.getByID(Scoreboard.PlayerOnThird); } }

	/// <summary>
	/// True when a runner is on the base (BaseTypes.FIRST to THIRD).
	/// </summary>
	public bool ManOnBase(int iBase)
	{
		string strID = null;
		switch (iBase)
		{
			case BaseTypes.FIRST: strID = Scoreboard.PlayerOnFirst; break;
			case BaseTypes.SECOND: strID = Scoreboard.PlayerOnSecond; break;
			case BaseTypes.THIRD: strID = Scoreboard.PlayerOnThird; break;
		}
		return !string.IsNullOrEmpty(strID) && strID != "-1";
	}

	/// <summary>
	/// The string ID describing the runners, or an empty string with the bases empty.
	/// </summary>
	public string MenOnBaseStringID()
	{
		bool bFirst = ManOnBase(BaseTypes.FIRST);
		bool bSecond = ManOnBase(BaseTypes.SECOND);
		bool bThird = ManOnBase(BaseTypes.THIRD);
		if (bFirst && bSecond && bThird) return "Bases loaded";
		if (bFirst && bSecond) return "Men on 1st and 2nd";
		if (bFirst && bThird) return "Men on 1st and 3rd";
		if (bSecond && bThird) return "Men on 2nd and 3rd";
		if (bFirst) return "Man on 1st";
		if (bSecond) return "Man on 2nd";
		if (bThird) return "Man on 3rd";
		return string.Empty;
	}

	/// <summary>
	/// The user who plays next: the side about to bat, or the user's home side in a simulated game.
	/// </summary>
	public string CalculateUserNextTurnID()
	{
		if (!SimulatePartsOfGame && IsVisitingTeamBatting())
		{
			return VisitingTeam.UserID;
		}
		return HomeTeam.UserID;
	}

	public bool IsYourTurn()
	{
		return !Complete && CalculateUserNextTurnID() == AppManager.Instance.StorageManager.UserData.ID;
	}

	public bool IsCurrentUserVisitingTeam()
	{
		return VisitingTeam.UserID == AppManager.Instance.StorageManager.UserData.ID;
	}

	public string OpponentID(string myID)
	{
		return (myID == HomeTeam.UserID) ? VisitingTeam.UserID : HomeTeam.UserID;
	}

	/// <summary>
	/// Over from the ninth inning on: after the top half with the home side ahead, as soon as the
	/// home side leads in the bottom half, or after the bottom half with the score not tied.
	/// </summary>
	public bool IsGameNowOver()
	{
		if (Complete)
		{
			return true;
		}
		if (Scoreboard.Inning < LAST_REGULATION_INNING)
		{
			return false;
		}
		switch (Scoreboard.InningHalf)
		{
			case EInningHalf.Middle:
			case EInningHalf.Bottom:
				return Scoreboard.HomeTeamScore > Scoreboard.VisitingTeamScore;
			case EInningHalf.End:
				return Scoreboard.HomeTeamScore != Scoreboard.VisitingTeamScore;
		}
		return false;
	}

	/// <summary>
	/// Ends the game; the side with more runs wins.
	/// </summary>
	public void MarkComplete()
	{
		Complete = true;
		WinnerID = (Scoreboard.HomeTeamScore > Scoreboard.VisitingTeamScore) ? HomeTeam.UserID : VisitingTeam.UserID;
	}

	public bool DidCurrentUserWon()
	{
		string strUserID = AppManager.Instance.StorageManager.UserData.ID;
		if (Scoreboard.HomeTeamScore > Scoreboard.VisitingTeamScore)
		{
			return HomeTeam.UserID == strUserID;
		}
		if (Scoreboard.VisitingTeamScore > Scoreboard.HomeTeamScore)
		{
			return VisitingTeam.UserID == strUserID;
		}
		return false;
	}

	public bool IsRematchAllowed()
	{
		return Matchup == MatchType.TutorialSimulation || Matchup == MatchType.RandomOpponent || Matchup == MatchType.Rematch;
	}

	/// <summary>
	/// True at the start of the user's first turn, before his side's first-turn update.
	/// </summary>
	private bool IsStartOfUsersFirstTurn()
	{
		if (Complete || IsTutorial || !IsYourTurn() || Scoreboard.Outs > 0 || Scoreboard.Balls > 0 || Scoreboard.Strikes > 0)
		{
			return false;
		}
		return IsCurrentUserVisitingTeam() ? !VisitingTeamUserDataFirstTurnUpdate : !HomeTeamUserDataFirstTurnUpdate;
	}

	/// <summary>
	/// The user may swap his starter (ice wrap) at the start of his first turn, on the side whose
	/// pitcher the swap sets: the visitors, or the home side in a simulated game.
	/// </summary>
	public bool IsStartingPitcherSwapAllowed()
	{
		return IsStartOfUsersFirstTurn() && IsCurrentUserVisitingTeam() != SimulatePartsOfGame;
	}

	/// <summary>
	/// Handicaps are offered once, at the very first pitch of a game against a random opponent of
	/// another division.
	/// </summary>
	public bool IsHandicapChoiceAllowed()
	{
		return !UseHandicaps && Matchup == MatchType.RandomOpponent && HomeTeamDivisionRank != VisitingTeamDivisionRank &&
			Scoreboard.Inning == 1 && Scoreboard.InningHalf == EInningHalf.Top && IsStartOfUsersFirstTurn();
	}

	/// <summary>
	/// The match-up screen opens by itself at the start of the user's first turn.
	/// </summary>
	public bool IsAutoMatchupScreenAppropriate()
	{
		return IsStartOfUsersFirstTurn();
	}

	/// <summary>
	/// End-of-game pitching stats: a side whose starter was never relieved credits him (and the
	/// side) with a complete game, and with a shutout when the other side scored no run.
	/// </summary>
	public void UpdateEndOfGamePlayerStatsForGivenGame()
	{
		UpdateEndOfGamePitchingStats(HomeTeam, Scoreboard.VisitingTeamScore);
		UpdateEndOfGamePitchingStats(VisitingTeam, Scoreboard.HomeTeamScore);
	}

	private static void UpdateEndOfGamePitchingStats(TeamData team, int iRunsAllowed)
	{
		if (team.UsedPitchers != null)
		{
			foreach (string strID in team.UsedPitchers)
			{
				if (!string.IsNullOrEmpty(strID) && strID != team.Pitcher)
				{
					return;
				}
			}
		}
		if (team.PlayerStats.Get(team.Pitcher, EStats.GamesStarted) == 0)
		{
			return;
		}
		team.PlayerStats.AddTo(team.Pitcher, EStats.CompleteGames, 1);
		team.TeamStats.AddTo(EStats.CompleteGames, 1);
		if (iRunsAllowed == 0)
		{
			team.PlayerStats.AddTo(team.Pitcher, EStats.Shutouts, 1);
			team.TeamStats.AddTo(EStats.Shutouts, 1);
		}
	}

	/// <summary>
	/// The summary kept in the users' game lists.
	/// </summary>
	public GameMetaData ToMetaData()
	{
		GameMetaData meta = new GameMetaData();
		meta.ID = ID;
		meta.Matchup = Matchup;
		meta.LeagueID = LeagueID;
		meta.Complete = Complete;
		meta.WinnerID = WinnerID;
		meta.ResignedBy = ResignedBy;
		meta.LastUpdatedTime = LastUpdatedTime;
		meta.DateTimeAutoExpire = DateTimeAutoExpire;
		meta.NeedToExpireFor = NeedToExpireFor;
		meta.RestrictGameFromShowingUpInHistoryMenu = RestrictGameFromShowingUpInHistoryMenu;
		meta.Inning = Scoreboard.Inning;
		meta.InningHalf = Scoreboard.InningHalf;
		meta.UserNextTurnID = Complete ? null : CalculateUserNextTurnID();
		meta.HomeTeamUserID = HomeTeam.UserID;
		meta._HomeTeamName = HomeTeam.Name;
		meta.HomeTeamPrimaryDarkColor = HomeTeam.PrimaryDarkColor;
		meta.HomeTeamPrimaryLightColor = HomeTeam.PrimaryLightColor;
		meta.HomeTeamDivisionRank = HomeTeamDivisionRank;
		meta.HomeTeamUserDataPostGameUpdate = HomeTeamUserDataPostGameUpdate;
		meta.VisitingTeamUserID = VisitingTeam.UserID;
		meta._VisitingTeamName = VisitingTeam.Name;
		meta.VisitingTeamPrimaryDarkColor = VisitingTeam.PrimaryDarkColor;
		meta.VisitingTeamPrimaryLightColor = VisitingTeam.PrimaryLightColor;
		meta.VisitingTeamDivisionRank = VisitingTeamDivisionRank;
		meta.VisitingTeamUserDataPostGameUpdate = VisitingTeamUserDataPostGameUpdate;
		return meta;
	}
}
