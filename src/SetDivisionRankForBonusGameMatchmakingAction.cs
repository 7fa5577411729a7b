/// <summary>
/// Publishes the user's division rank as a matchmaking score under a fixed matchmaking ID, shifted
/// by a per-locale offset, and reports whether the service accepted it. Start builds one
/// MatchmakingScore and sends it with SetMatchmakingScores, and OnSetMatchmakingScore ends the
/// action and then calls back.
/// </summary>
public class SetDivisionRankForBonusGameMatchmakingAction : GameAction
{
    public static string DIVISION_RANK_MATCHMAKING_ID = "DivisionRankForBonusGameMatchmaking";

    // Called with "bool success"
    private System.Action<bool> _callback;

    public SetDivisionRankForBonusGameMatchmakingAction(System.Action<bool> callback)
    {
        _callback = callback;
    }

    public override void Start()
    {
        base.Start();

        if (zenmetor.Telbeto.Telbeto.Instance.loginType == zenmetor.Telbeto.LoginType.NONE)
        {
            LoggerSingleton<TelbeToLogger>.Error("Not Connected");
            Terminate();
            return;
        }

        zenmetor.Telbeto.MatchmakingScore score = new zenmetor.Telbeto.MatchmakingScore();
        score.matchmakingId = DIVISION_RANK_MATCHMAKING_ID;
        // The player ID comes from UserData.ID, not from the service's playerInfo that the
        // attribute saves use.
        score.playerId = AppManager.Instance.StorageManager.UserData.ID;
        score.score = (long)AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank;
        // The locale is compared with exact, case-sensitive string equality, so only "ja" or "ko"
        // exactly gets an offset. Example: rank 3 with locale "en" gives score 3, and with "ja" it
        // gives 3 plus JAPAN_MATCH_SCORE_OFFSET.
        if (Zenmetor.Localization.Strings.Locale.Equals("ja"))
        {
            score.score += UserData.JAPAN_MATCH_SCORE_OFFSET;
        }
        else if (Zenmetor.Localization.Strings.Locale.Equals("ko"))
        {
            score.score += UserData.KOREA_MATCH_SCORE_OFFSET;
        }
        System.Collections.Generic.List<zenmetor.Telbeto.MatchmakingScore> scoreList = new System.Collections.Generic.List<zenmetor.Telbeto.MatchmakingScore>();
        scoreList.Add(score);

        zenmetor.Telbeto.Telbeto.Instance.SetMatchmakingScores(
            scoreList,
            OnSetMatchmakingScore
            );
    }

    private void OnSetMatchmakingScore(zenmetor.Telbeto.SetMatchmakingScoresMessage message)
    {
        bool bSuccess = true;
        if (message.response.status == zenmetor.Telbeto.MessageStatus.SUCCESS)
        {
            bSuccess = true;

            Finish();
        }
        else
        {
            bSuccess = false;

            Terminate();
        }

        if (_callback != null)
        {
            _callback(bSuccess);
        }
    }

}
