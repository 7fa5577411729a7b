using System;
using System.Reflection;
using UnityEngine;
using Xunit;
using zenmetor.Telbeto;

// Jobs 28-34: the games themselves, on a Gameplay scene built here (the scene is not written).
public class GameplayJobTests
{
	static GameplayManager gameplay;
	static HUDController hud;
	static System.Collections.Generic.List<int> states = new System.Collections.Generic.List<int>();

	static void Boot()
	{
		gameplay = null;
		states.Clear();
		Environment.SetEnvironmentVariable("GAME_DEVICE_ID", null);
		GameHost.Boot();
		EngineHost.Step(30);
		EngineHost.RegisterScene("Gameplay", BuildGameplayScene);
	}

	/// <summary>What the Gameplay scene holds: the gameplay manager with its sim, field and camera, and the HUD with the dialogs it opens.</summary>
	static void BuildGameplayScene()
	{
		GameObject go = new GameObject("Gameplay");
		hud = go.AddComponent<HUDController>();
		hud.pitchTypeList = go.AddComponent<UIPopupList>();
		hud.handsList = go.AddComponent<UIPopupList>();
		hud.batterHandsList = go.AddComponent<UIPopupList>();
		hud.hitInterfaceController = new GameObject("Hit").AddComponent<ControlStateController>();
		hud.buntInterfaceController = new GameObject("Bunt").AddComponent<ControlStateController>();
		hud.popupsRoot = new GameObject("Popups").transform;
		hud.dialogTutorialPrefab = Dialog<DialogTutorial>();
		hud.dialogBatterInfoPrefabCentered = Dialog<DialogBatterCentered>();
		hud.dialogFirstTurnPrefab = Dialog<DialogFirstTurn>();
		hud.dialogMatchupPrefab = Dialog<DialogMatchUp>();
		hud.dialogMatchupPrefab.GetComponent<DialogMatchUp>().StarRatingPrefab = hud.dialogMatchupPrefab.GetComponent<DialogMatchUp>().StarRatingRedPrefab = Dialog<StarRating>();
		hud.dialogEndOfInningPrefab = Dialog<DialogEndOfInning>();
		hud.dialogEndOfGamePrefab = Dialog<DialogEndOfGame>();
		hud.dialogOkPrefab = hud.dialogPause = Dialog<DialogOk>();
		hud.dialog2ChoicesPrefab = Dialog<Dialog2Choices>();
		hud.dialogPostGamePrizePrefab = Dialog<DialogPostGamePrize>();
		hud.dialogRateGamePrefab = Dialog<DialogRateGame>();
		hud.dialogUpdatedScore = Dialog<DialogUpdatedScore>();
		hud.dialogResignationConfirmationPrefab = Dialog<DialogResignationConfirmation>();
		hud.dialogRematchInGamePrefab = Dialog<DialogRematchInGame>();
		hud.dialogPitcherInfoPrefabCentered = Dialog<DialogPitcherCentered>();
		hud.dialogBatterChoices = Dialog<DialogBatterChoices>();
		hud.dialogChangePinchHitterSelection = Dialog<DialogChangePinchHitterSelection>();
		hud.dialogChangePitcher = Dialog<DialogChangePitcher>();
		hud.dialogChangePitcherSelection = Dialog<DialogChangePitcherSelection>();
		hud.dialogShowNewPitcherPrefab = Dialog<DialogPitcherChanged>();
		hud.dialogRunnerTryForExtraBasePrefab = Dialog<DialogRunnerTryForExtraBase>();
		hud.dialogTournamentRestartInGamePrefab = Dialog<DialogTournamentRestartInGame>();
		hud.dialogStartOfInningPrefab = Scene<DialogStartOfInning>();
		hud.dialogNotYourTurnPrefab = Scene<DialogNotYourTurn>();
		hud.logRoot = hud.smallLogRoot = hud.popupsRoot;
		hud.logEntryPrefab = hud.homeRunLogEntryPrefab = hud.tripleLogEntryPrefab = hud.doubleLogEntryPrefab = hud.singleLogEntryPrefab = hud.smallLogEntryPrefab = Dialog<LogEntry>();
		hud.logEntryPrefab.AddComponent<ControlStateController>();
		hud.dialogUpdatedScore.GetComponent<DialogUpdatedScore>().controller = hud.dialogUpdatedScore.AddComponent<ControlStateController>();
		hud.playerInfo = Scene<PlayerInfo>().GetComponent<PlayerInfo>();
		hud.doublePlayLogEntryPrefab = hud.runScoredLogEntryPrefab = hud.errorLogEntryPrefab = hud.strikeoutLogEntryPrefab = hud.walkLogEntryPrefab = hud.logEntryPrefab;
		gameplay = go.AddComponent<GameplayManager>();
		gameplay.baseballSim = go.AddComponent<BaseballSim>();
		// The strike zone: a foot in front of home plate (the field's origin), facing the mound up the 45-degree line.
		gameplay.baseballSim.targetBox = new GameObject("StrikeZone").AddComponent<TargetBox>();
		gameplay.baseballSim.targetBox.transform.position = new Vector3(0.7f, 2.5f, 0.7f);
		gameplay.baseballSim.targetBox.transform.rotation = Quaternion.Euler(0f, 45f, 0f);
		gameplay.baseballSim.targetBox.width = 1.5f;
		gameplay.baseballSim.targetBox.height = 2f;
		gameplay.OnStateChange += delegate(int iNew, int iOld) { states.Add(iNew); };
		gameplay.fieldingManager = go.AddComponent<FieldingManager>();
		gameplay.fieldingManager.Ball = new GameObject("Ball").AddComponent<Ball>();
		gameplay.cameraManager = go.AddComponent<CameraManager>();
		foreach (FieldInfo f in typeof(GameplayManager).GetFields())
			if (f.FieldType == typeof(AudioSource)) f.SetValue(gameplay, go.AddComponent<AudioSource>());
	}

	/// <summary>A dialog prefab whose labels, sliders, textures and child objects are all wired (blank art).</summary>
	static GameObject Dialog<T>() where T : Component
	{
		GameObject prefab = EngineHost.Prefab<T>();
		T dialog = prefab.GetComponent<T>();
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			if (f.GetValue(dialog) != null) continue;
			if (f.FieldType == typeof(GameObject)) f.SetValue(dialog, EngineHost.PrefabChild(prefab, f.Name).gameObject);
			else if (f.FieldType == typeof(Transform)) f.SetValue(dialog, EngineHost.PrefabChild(prefab, f.Name));
			else if (typeof(Component).IsAssignableFrom(f.FieldType) && f.FieldType.Namespace == null && !f.FieldType.IsAbstract && f.FieldType.Assembly == typeof(UILabel).Assembly)
				f.SetValue(dialog, EngineHost.PrefabChild(prefab, f.Name).gameObject.AddComponent(f.FieldType));
		}
		return prefab;
	}

	/// <summary>A wired object of the scene itself (not a prefab).</summary>
	static GameObject Scene<T>() where T : Component
	{
		return (GameObject)UnityEngine.Object.Instantiate(Dialog<T>());
	}

	static T Shown<T>() where T : UnityEngine.Object
	{
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}

	static ShellManager Shell()
	{
		ShellManager shell = GameHost.Shell();
		shell.enabled = false;
		return shell;
	}

	[Fact]
	public void Job28_TutorialGame()
	{
		Boot();
		Shell().StartTutorialGame();
		GameHost.StepUntil(delegate { return Shown<DialogTutorial>() != null; }, 60);

		GameData game = AppManager.Instance.ActiveGame;
		Assert.True(game.IsTutorial);
		Assert.Equal(EInningHalf.Top, game.Scoreboard.InningHalf);
		Assert.Equal("Welcome!  Learn to Play:", Shown<DialogTutorial>().titleLabel.text);
	}

	/// <summary>Steps frames as the user would play: swings as each pitch leaves the hand (or, timed, as it comes over the plate), dismisses the batter and pitcher cards and hits away.</summary>
	static void PlayUntil(Func<bool> done, bool bTimed = false)
	{
		bool bPitch = false;
		GameHost.StepUntil(delegate
		{
			bPitch |= states.Contains(GameplayManager.STATE_PITCH_IN_THE_AIR);
			Ball ball = gameplay.fieldingManager.Ball;
			if (bPitch && (!bTimed || ball.CurrentTime() >= ball.Duration - 0.165f)) { bPitch = false; hud.HitPressed(); }
			states.Clear();
			DialogBatterCentered info = Shown<DialogBatterCentered>();
			if (info != null) { info.OKAction(); UnityEngine.Object.Destroy(info.gameObject); }
			DialogPitcherCentered pitcher = Shown<DialogPitcherCentered>();
			if (pitcher != null) { pitcher.OkAction(); UnityEngine.Object.Destroy(pitcher.gameObject); }
			DialogUpdatedScore score = Shown<DialogUpdatedScore>();
			if (score != null) score.Close();
			DialogBatterChoices choices = Shown<DialogBatterChoices>();
			if (choices != null && !done()) { choices.force = true; choices.OKAction(); UnityEngine.Object.Destroy(choices.gameObject); }
			return done();
		}, 2000);
	}

	static bool Tutorial(string strTitle)
	{
		foreach (DialogTutorial dialog in UnityEngine.Object.FindObjectsOfType(typeof(DialogTutorial)))
			if (dialog.titleLabel.text == strTitle) return true;
		return false;
	}

	[Fact]
	public void Job30_PitchSwingHitAndField()
	{
		Boot();
		Shell().StartTutorialGame();
		GameHost.StepUntil(delegate { return Shown<DialogTutorial>() != null; }, 60);
		Shown<DialogTutorial>().Close();

		// Three pitches, three swings that miss: strike one, two, and the batter is out.
		string strLog = "", strLast = null;
		PlayUntil(delegate
		{
			LogEntry entry = Shown<LogEntry>();
			if (entry != null && entry.TextLabel.text != strLast) strLog += (strLast = entry.TextLabel.text) + "|";
			return Tutorial("Try Again:");
		});
		Assert.Contains("Strike!\nSwung Too Early|", strLog);
		Assert.Contains("Strike 2!\nSwung Too Early|", strLog);
		Assert.Contains("Strikeout!|", strLog);
		Assert.Equal(0, AppManager.Instance.ActiveGame.TutorialStep);

		// Swinging as the ball comes over the plate: the bat meets the third pitch, a double fielded to the end of the play.
		foreach (DialogTutorial dialog in UnityEngine.Object.FindObjectsOfType(typeof(DialogTutorial))) dialog.Close();
		EngineHost.Step();
		Shown<DialogTutorial>().Close();
		System.Collections.Generic.List<int> seen = new System.Collections.Generic.List<int>();
		gameplay.OnStateChange += delegate(int iNew, int iOld) { seen.Add(iNew); };
		strLog = "";
		PlayUntil(delegate
		{
			LogEntry entry = Shown<LogEntry>();
			if (entry != null && entry.TextLabel.text != strLast) strLog += (strLast = entry.TextLabel.text) + "|";
			return seen.Contains(GameplayManager.STATE_END_OF_PLAY) && seen.Contains(GameplayManager.SHOW_TUTORIAL_DIALOG_FOR_CURRENT_STEP);
		}, true);
		Assert.EndsWith("Double!|", strLog);
		Assert.Contains(GameplayManager.STATE_HIT_LANDS, seen);
		Assert.Contains(GameplayManager.STATE_HIT_FIELDED_IN_OUTFIELD, seen);
		Assert.True(AppManager.Instance.ActiveGame.ManOnBase(2));
		Assert.Equal(1, AppManager.Instance.ActiveGame.TutorialStep);
		Assert.True(Tutorial("Nice Hit!  Now:"));
	}

	/// <summary>A playoff game against the shipped playoff side (the user at home, the top halves simulated), made on the server and opened in the Gameplay scene.</summary>
	static GameData StartSimGame()
	{
		GameData started = null;
		Shell().StartPlayoffGame(delegate(GameData game) { started = game; });
		GameHost.StepUntil(delegate { return started != null; });
		GameHost.Storage.LoadActiveGame(started.ToMetaData(), delegate(bool bOk) { Loading.LoadGameplay(); });
		GameHost.StepUntil(delegate { return gameplay != null && Shown<GameplayManager>() != null; });
		return AppManager.Instance.ActiveGame;
	}

	/// <summary>The game as the server stand-in holds it.</summary>
	static GameData ServerGame(string strID)
	{
		TelbetoServer.Group group = TelbetoServer.Groups[strID];
		object data;
		if (group.attributes.TryGetValue(ETelbeToGroupAttributeKey.GameDataCompressed.ToString(), out data)) data = DataCompression.DecompressString((byte[])data);
		else data = group.attributes[ETelbeToGroupAttributeKey.GameData.ToString()];
		return Serializable<GameData>.FromXML((string)data);
	}

	/// <summary>After the simulated top half is saved, the user dismisses the start of his half inning.</summary>
	static void StartBottomHalf()
	{
		StepUntilState(GameplayManager.STATE_WAITING_FOR_SERVER_RESPONSE);
		StepUntilState(GameplayManager.STATE_SHOW_START_OF_INNING);
		hud.dialogStartOfInningPrefab.GetComponent<DialogStartOfInning>().OKAction();
	}

	static void StepUntilState(int iState)
	{
		bool bReached = false;
		GameHost.StepUntil(delegate { bReached |= states.Contains(iState); states.Clear(); return bReached; }, 1000);
	}

	[Fact]
	public void Job29_SessionStartAndPreGameChoices()
	{
		Boot();
		Consumable wrap = new Consumable();
		wrap.Category = GameplayManager.CONSUMABLE_CATEGORY_ICE_WRAP;
		GameHost.User.ConsumablesOwned.Items.Add(wrap);
		GameHost.User.PitchingRotationData = new PitchingRotationData();
		GameHost.User.PitchingRotationData.RecentStarts.Add(0);
		string strAce = GameHost.User.RosterData.GetID(ERosterPositionType.SP1);

		// The ace pitched last time, so the game starts SP2; the first turn offers the ice wrap.
		GameData game = StartSimGame();
		StepUntilState(GameplayManager.STATE_SHOW_START_OF_GAME_ICE_WRAP_CHOICE);
		Assert.Equal(GameHost.User.RosterData.GetID(ERosterPositionType.SP2), game.HomeTeam.Pitcher);

		Shown<DialogFirstTurn>().UseWrapAction();
		StepUntilState(GameplayManager.STATE_SHOW_START_OF_INNING);
		Assert.Equal(strAce, game.HomeTeam.Pitcher);
		Assert.Equal(0, GameHost.User.ConsumablesOwned.HowManyOwned(GameplayManager.CONSUMABLE_CATEGORY_ICE_WRAP));
		string strServer = (string)TelbetoServer.GetPlayer(GameHost.User.ID).attributes[ETelbeToPlayerAttributeKey.ConsumablesOwned.ToString()];
		Assert.DoesNotContain(GameplayManager.CONSUMABLE_CATEGORY_ICE_WRAP, strServer);

		// A friend game: the challenger (the visitors) bats first on his device and saves the turn at the break.
		string strHome = GameHost.User.ID, strNickname = GameHost.User.Name;
		SwitchDevice("device-2");
		string strVisitor = GameHost.User.ID;
		Shell();
		EngineHost.Step(10);
		GameHost.Fill(new GameObject("DialogStartNewGame").AddComponent<DialogStartNewGame>()).ChallengeByNickname(strNickname);
		PlayTurn();
		string strGame = AppManager.Instance.ActiveGame.ID;
		GameHost.StepUntil(delegate { return ServerGame(strGame).CalculateUserNextTurnID() == strHome; });
		Assert.Equal(EInningHalf.Middle, ServerGame(strGame).Scoreboard.InningHalf);

		// The home user's start takes the invitation; her first turn opens on her match-up screen and bats the bottom half.
		SwitchDevice(null);
		GameHost.StartedShell();
		GameMetaData friendGame = GameHost.User.GameList.ToList().Find(g => g.ID == strGame);
		GameHost.Storage.LoadActiveGame(friendGame, delegate(bool bOk) { Loading.LoadGameplay(); });
		Assert.True(PlayTurn());
		GameHost.StepUntil(delegate { return ServerGame(strGame).CalculateUserNextTurnID() == strVisitor; });
		Assert.Equal(EInningHalf.End, ServerGame(strGame).Scoreboard.InningHalf);
	}

	static void SwitchDevice(string strDevice)
	{
		GameHost.SwitchDevice(strDevice);
		states.Clear();
		EngineHost.RegisterScene("Gameplay", BuildGameplayScene);
	}

	/// <summary>Plays the user's half inning as he would, from its opening screens to the end of the inning; true when the match-up screen opened.</summary>
	static bool PlayTurn()
	{
		bool bMatchup = false;
		GameHost.StepUntil(delegate
		{
			DialogFirstTurn first = Shown<DialogFirstTurn>();
			if (first != null) { first.DoneAction(); UnityEngine.Object.Destroy(first.gameObject); }
			DialogMatchUp matchup = Shown<DialogMatchUp>();
			if (matchup != null) { bMatchup = true; matchup.OKAction(); UnityEngine.Object.Destroy(matchup.gameObject); }
			return states.Contains(GameplayManager.STATE_SHOW_START_OF_INNING);
		}, 1000);
		hud.dialogStartOfInningPrefab.GetComponent<DialogStartOfInning>().OKAction();
		PlayUntil(delegate { return Shown<DialogEndOfInning>() != null; });
		Shown<DialogEndOfInning>().Close();
		return bMatchup;
	}

	[Fact]
	public void Job31_AtBatAndDefensiveDecisions()
	{
		Boot();
		// The 7th inning at 0-0: the top half is simulated, then the user's side bats and is offered a pinch hitter.
		GameData game = LoadPlayoffGame();
		game.Scoreboard.Inning = 7;
		Loading.LoadGameplay();
		GameHost.StepUntil(delegate { return Shown<DialogFirstTurn>() != null; });
		Shown<DialogFirstTurn>().DoneAction();
		StartBottomHalf();
		PlayUntil(delegate { return Shown<DialogBatterChoices>() != null; });

		TeamData team = game.HomeTeam;
		string strBatter = team.BattingOrder[team.NextBatterSlot];
		EngineHost.Step(30);
		Shown<DialogBatterChoices>().PinchHitAction();
		Shown<DialogChangePinchHitterSelection>().Select1Action();
		string strSub = team.BattingOrder[team.NextBatterSlot];
		Assert.NotEqual(strBatter, strSub);
		Assert.Contains(strSub, new string[] { team.RosterData.Sub1, team.RosterData.Sub2, team.RosterData.Sub3 });
		Assert.True(gameplay.baseballSim.HasSubBeenUsedYet(strSub, team));

		// Swinging on time: a hit with a runner on base, and the runner is sent for the extra base.
		PlayUntil(delegate { return Shown<DialogRunnerTryForExtraBase>() != null; }, true);
		DialogRunnerTryForExtraBase extra = Shown<DialogRunnerTryForExtraBase>();
		Assert.Equal("Double", extra.text1Label.text);
		int iRuns = game.Scoreboard.HomeTeamScore;
		extra.Choice1Action();
		GameHost.StepUntil(delegate { return game.Scoreboard.HomeTeamScore == iRuns + 1 && !game.ManOnBase(3); });
		Assert.Equal(BaseballSim.EHitResult.SafeGoingForExtraBase, gameplay.baseballSim.hitResult);

		// At the third out the late-inning pitching change is offered: the first reliever takes over and the turn is saved.
		PlayUntil(delegate { return Shown<DialogEndOfInning>() != null; });
		Shown<DialogEndOfInning>().Close();
		string strStarter = team.Pitcher, strReliever = gameplay.baseballSim.GetIDForChangePitcher(true);
		GameHost.StepUntil(delegate { return Shown<DialogChangePitcher>() != null; });
		Shown<DialogChangePitcher>().ChangePitcherAction();
		Shown<DialogChangePitcherSelection>().Select1Action();
		Assert.Equal(strReliever, team.Pitcher);
		Assert.True(gameplay.baseballSim.HasPitcherBeenUsedByTeam(strStarter, team));
		Shown<DialogPitcherChanged>().Close();
		GameHost.StepUntil(delegate { return ServerGame(game.ID).HomeTeam.Pitcher == strReliever; });
	}

	[Fact]
	public void Job32_HalfInningSimulation()
	{
		Boot();
		GameData game = StartSimGame();
		StepUntilState(GameplayManager.STATE_SHOW_START_OF_GAME_ICE_WRAP_CHOICE);
		Shown<DialogFirstTurn>().DoneAction();

		// The top half is simulated to its third out, then the turn is saved and the user's bottom half starts.
		StepUntilState(GameplayManager.STATE_DO_SIMULATION_FOR_HALF_INNING);
		GameHost.StepUntil(delegate { return game.Scoreboard.Outs == 3; });
		int iOnBase = (game.ManOnBase(1) ? 1 : 0) + (game.ManOnBase(2) ? 1 : 0) + (game.ManOnBase(3) ? 1 : 0);
		Assert.Equal(game.VisitingTeam.NextBatterSlot, game.Scoreboard.VisitingTeamScore + iOnBase + 3);
		StepUntilState(GameplayManager.STATE_SHOW_START_OF_INNING);
		Assert.Equal(EInningHalf.Bottom, game.Scoreboard.InningHalf);
		Assert.Equal(0, game.Scoreboard.Outs);
		Assert.True(game.LastInningLog.InningIsComplete);
		Assert.Equal(game.VisitingTeam.Name, game.LastInningLog.BattingTeamName);
		Assert.Equal(1, game.HomeTeam.CurrentPitcherInningsPitched);

		GameData saved = ServerGame(game.ID);
		Assert.Equal(EInningHalf.Bottom, saved.Scoreboard.InningHalf);
		Assert.Equal(game.Scoreboard.VisitingTeamScore, saved.Scoreboard.VisitingTeamScore);
		Assert.Equal(1, saved.HomeTeam.CurrentPitcherInningsPitched);
	}

	/// <summary>A playoff game made on the server and loaded as the active game, not yet opened.</summary>
	static GameData LoadPlayoffGame()
	{
		GameData started = null;
		Shell().StartPlayoffGame(delegate(GameData g) { started = g; });
		GameHost.StepUntil(delegate { return started != null; });
		bool bLoaded = false;
		GameHost.Storage.LoadActiveGame(started.ToMetaData(), delegate(bool bOk) { bLoaded = bOk; });
		GameHost.StepUntil(delegate { return bLoaded; });
		return AppManager.Instance.ActiveGame;
	}

	[Fact]
	public void Job33_EndOfTurnPauseAndResign()
	{
		Boot();
		GameData game = StartSimGame();
		StepUntilState(GameplayManager.STATE_SHOW_START_OF_GAME_ICE_WRAP_CHOICE);

		hud.PausePressed();
		Assert.True(hud.IsPaused);
		Assert.Equal(0f, Time.timeScale);
		Shown<DialogOk>().Close();
		Assert.False(hud.IsPaused);
		Assert.Equal(1f, Time.timeScale);

		// Quit in the user's first at-bat (silent saves off): the unsaved count goes to the server and the menu comes up; the game is opened again.
		GameHost.Storage.Configuration.ChanceOfHitResultOrOtherSilentGameSave = 0;
		Shown<DialogFirstTurn>().DoneAction();
		StartBottomHalf();
		PlayUntil(delegate { return game.Scoreboard.Strikes == 1; });
		Assert.Equal(0, ServerGame(game.ID).Scoreboard.Strikes);
		bool bMenu = false;
		EngineHost.RegisterScene("Index", delegate { bMenu = true; });
		hud.QuitPressed();
		GameHost.StepUntil(delegate { return bMenu && ServerGame(game.ID).Scoreboard.Strikes == 1; });
		Loading.LoadGameplay();
		EngineHost.Step(10);

		// A caller's no action runs when the user declines.
		bool bDeclined = false;
		hud.ShowResignGameConfirmation(null, delegate { bDeclined = true; }, false);
		Shown<DialogResignationConfirmation>().NoAction();
		Assert.True(bDeclined);
		EngineHost.Step(1);

		// Resigning a playoff game at 0-0 forfeits it 9-0 and counts as a loss.
		hud.ResignPressed();
		DialogResignationConfirmation confirm = Shown<DialogResignationConfirmation>();
		Assert.Equal("Are you sure you want to resign? Resigning counts as a loss.", confirm.textLabel.text);
		confirm.force = true;
		confirm.YesAction();
		GameHost.StepUntil(delegate { return ServerGame(game.ID).Complete; });
		GameData saved = ServerGame(game.ID);
		Assert.Equal(GameHost.User.ID, saved.ResignedBy);
		Assert.Equal(game.VisitingTeam.UserID, saved.WinnerID);
		Assert.Equal(9, saved.Scoreboard.VisitingTeamScore);
		Assert.Equal(0, saved.Scoreboard.HomeTeamScore);
		Assert.Equal(1, GameHost.User.UserStatData.OverallLosses);
		Assert.False(AppManager.Instance.GameManager.MarkActiveGameAsResigned());
	}

	[Fact]
	public void Job34_GameEndAndRewards()
	{
		Boot();
		// The game comes back won 5-2 after nine innings, before the user's post-game update.
		GameData game = LoadPlayoffGame();
		game.Scoreboard.Inning = 9;
		game.Scoreboard.HomeTeamScore = 5;
		game.Scoreboard.VisitingTeamScore = 2;
		game.MarkComplete();
		game.LastInningLog = game.CurrentInningLog;
		Loading.LoadGameplay();

		GameHost.StepUntil(delegate { return Shown<DialogEndOfGame>() != null; });
		Shown<DialogEndOfGame>().Close();
		GameHost.StepUntil(delegate { return Shown<DialogPostGamePrize>() != null; });

		// The division's win payoff (seeded draw): an energy bar, kept on the server.
		DialogPostGamePrize prize = Shown<DialogPostGamePrize>();
		Assert.Equal("You Earned a Prize:", prize.PrizeTitleLabel.text);
		Assert.Equal("An Energy Bar", prize.PrizeTextLabel.text);
		Assert.Equal(1, GameHost.User.ConsumablesOwned.HowManyOwned(GameplayManager.CONSUMABLE_CATEGORY_ENERGY_BAR));
		string strServer = (string)TelbetoServer.GetPlayer(GameHost.User.ID).attributes[ETelbeToPlayerAttributeKey.ConsumablesOwned.ToString()];
		Assert.Contains(GameplayManager.CONSUMABLE_CATEGORY_ENERGY_BAR, strServer);
		Assert.Equal(1, GameHost.User.UserStatData.OverallWins);
		Assert.True(game.HomeTeamUserDataPostGameUpdate);

		// A won rematch against a real opponent, the user's third win: the rate prompt (no thanks, kept on the server), then a new rematch.
		TelbetoServer.Player rival = TelbetoServer.LoginDevice("rival", "test");
		rival.attributes = new System.Collections.Generic.Dictionary<string, object>(TelbetoServer.GetPlayer(GameHost.User.ID).attributes);
		GameHost.Storage.Rematch(rival.playerId, null);
		GameHost.StepUntil(delegate { return TelbetoServer.Invites.Count == 1; });
		GameData rematch = ServerGame(TelbetoServer.Invites[0].groupId);
		bool bLoaded = false;
		GameHost.Storage.LoadActiveGame(rematch.ToMetaData(), delegate(bool bOk) { bLoaded = bOk; });
		GameHost.StepUntil(delegate { return bLoaded; });
		rematch = AppManager.Instance.ActiveGame;
		GameHost.User.UserStatData.OverallWins = 2;
		rematch.Scoreboard.Inning = 9;
		rematch.Scoreboard.HomeTeamScore = rematch.IsCurrentUserVisitingTeam() ? 0 : 1;
		rematch.Scoreboard.VisitingTeamScore = 1 - rematch.Scoreboard.HomeTeamScore;
		rematch.MarkComplete();
		rematch.LastInningLog = rematch.CurrentInningLog;
		Loading.LoadGameplay();
		GameHost.StepUntil(delegate { return Shown<DialogEndOfGame>() != null; });
		Shown<DialogEndOfGame>().Close();
		GameHost.StepUntil(delegate { return Shown<DialogPostGamePrize>() != null; });
		Shown<DialogPostGamePrize>().OKButtonAction();
		GameHost.StepUntil(delegate { return Shown<DialogRateGame>() != null; });
		Shown<DialogRateGame>().NeverAskAction();
		GameHost.StepUntil(delegate { return "False".Equals(TelbetoServer.GetPlayer(GameHost.User.ID).attributes[ETelbeToPlayerAttributeKey.CanRate.ToString()].ToString()); });
		Shown<Dialog2Choices>().Choice1Action();
		GameHost.StepUntil(delegate { return TelbetoServer.Invites.Count == 2; });
		Assert.Equal(rival.playerId, TelbetoServer.Invites[1].recipientId);
		Assert.NotEqual(rematch.ID, TelbetoServer.Invites[1].groupId);
	}
}
