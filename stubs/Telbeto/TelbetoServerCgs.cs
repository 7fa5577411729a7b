// Stands in for the game's custom game server (leagues, leaderboards, turn pushes), answering the JSON requests of the game's *Request classes.
using System;
using System.Collections.Generic;
using LitJson;

namespace zenmetor.Telbeto
{
	public static partial class TelbetoServer
	{
		public class Push
		{
			public string senderId;
			public string recipientId;
			public string message;
			public bool forNewGame;
		}

		public static List<Push> PushNotifications = new List<Push>();

		public const string LEAGUE_GROUP_TYPE = "League";

		public static void CustomGameServerMessage(string caller, object payload, CustomGameServerMessageResponse response)
		{
			if (!Ok(response, caller)) return;
			JsonData request;
			try
			{
				request = JsonMapper.ToObject(payload as string ?? JsonMapper.ToJson(payload));
			}
			catch (JsonException e)
			{
				response.errorType = "INVALID_REQUEST";
				Fail(response, ErrorCode.REFUSED, e.Message);
				return;
			}
			JsonData answer = new JsonData();
			answer.SetJsonType(JsonType.Object);
			string error;
			switch (Text(request, "requestHandler"))
			{
				case "baseball.handlers.JoinLeagueHandler": error = JoinLeague(caller, request); break;
				case "baseball.handlers.RemoveFromLeagueHandler": error = RemoveFromLeague(caller, request); break;
				case "baseball.handlers.UpdateLeagueUserDataHandler": error = UpdateLeagueUserData(caller, request); break;
				case "baseball.handlers.UpdateLeaderboardEntriesHandler": error = UpdateLeaderboardEntries(caller, request); break;
				case "baseball.handlers.GetLeaderboardHandler": error = GetLeaderboard(caller, request, answer); break;
				case "baseball.handlers.SendTurnPushNotificationHandler": error = SendTurnPushNotification(caller, request, answer); break;
				default: error = "Unknown request handler " + Text(request, "requestHandler"); break;
			}
			if (error != null)
			{
				response.errorType = "HANDLER_ERROR";
				Fail(response, ErrorCode.REFUSED, error);
				return;
			}
			response.payload = answer.ToJson();
		}

		private static string Text(JsonData data, string key)
		{
			return data != null && data.IsObject && data.ContainsKey(key) && data[key] != null ? data[key].ToString() : null;
		}

		private static int Number(JsonData data, string key)
		{
			int value;
			int.TryParse(Text(data, key), out value);
			return value;
		}

		// The game's enums travel as numbers (or names); this server knows the game's enum types by name.
		private static string EnumName(JsonData data, string key, string enumType)
		{
			string text = Text(data, key);
			int value;
			Type type = Type.GetType(enumType + ", Game");
			return type != null && int.TryParse(text, out value) ? Enum.GetName(type, value) : text;
		}

		// ---- leagues: a league is a group of type "League"; each member's LeagueUserDataXML is the attribute named by the member's id ----

		private static bool Expired(Group league)
		{
			return league.attributes.ContainsKey("ExpirationTime") && DateTime.Parse((string)league.attributes["ExpirationTime"], null, System.Globalization.DateTimeStyles.RoundtripKind) < UtcNow;
		}

		private static string JoinLeague(string caller, JsonData request)
		{
			string leagueTypeId = Text(request, "LeagueTypeId");
			string bucket = Text(request, "UserBucket");
			Group league = null;
			foreach (Group group in Groups.Values)
			{
				if (group.groupType != LEAGUE_GROUP_TYPE || (string)group.attributes["LeagueTypeId"] != leagueTypeId) continue;
				if (group.members.Contains(caller) && !Expired(group)) return "Already in a league of this type";
				if (league == null && (string)group.attributes["UserBucket"] == bucket && !group.attributes.ContainsKey("StartTime")) league = group;
			}
			if (league == null)
			{
				league = new Group { groupId = NewId("league"), groupType = LEAGUE_GROUP_TYPE, ownerId = caller, ownerAbandonBehaviour = CreateGroupRequest.OwnerAbandonBehaviour.KEEP_GROUP };
				league.attributes["LeagueTypeId"] = leagueTypeId;
				league.attributes["UserBucket"] = bucket;
				league.attributes["TotalUsers"] = Math.Max(1, Number(request, "TotalUsers"));
				league.attributes["TimeLimitInDays"] = Number(request, "TimeLimitInDays");
				Groups[league.groupId] = league;
			}
			league.members.Add(caller);
			league.attributes[caller] = Text(request, "LeagueUserDataXML");
			if (league.members.Count >= (int)league.attributes["TotalUsers"])
			{
				DateTime now = UtcNow;
				league.attributes["StartTime"] = now.ToString("o");
				league.attributes["ExpirationTime"] = now.AddDays((int)league.attributes["TimeLimitInDays"]).ToString("o");
			}
			return null;
		}

		private static Group MyLeague(string caller, JsonData request)
		{
			Group league;
			string leagueId = Text(request, "LeagueId");
			return leagueId != null && Groups.TryGetValue(leagueId, out league) && league.groupType == LEAGUE_GROUP_TYPE && league.members.Contains(caller) ? league : null;
		}

		private static string RemoveFromLeague(string caller, JsonData request)
		{
			Group league = MyLeague(caller, request);
			if (league == null) return "Not in this league";
			if (league.attributes.ContainsKey("StartTime")) return "The league has started";
			league.members.Remove(caller);
			league.attributes.Remove(caller);
			if (league.members.Count == 0) Groups.Remove(league.groupId);
			return null;
		}

		private static string UpdateLeagueUserData(string caller, JsonData request)
		{
			Group league = MyLeague(caller, request);
			if (league == null) return "Not in this league";
			league.attributes[caller] = Text(request, "LeagueUserDataXML");
			return null;
		}

		// ---- leaderboards, named as the game names them: <Type>_GLOBAL_ALLTIME, <Type>_DAILY_<day>, <Type>_WEEKLY_<first day of week> ----

		private static string LeaderboardName(string type, string scope, DateTime date)
		{
			if (scope == "Daily") return type + "_DAILY_" + date.ToString("M/d/yyyy", System.Globalization.CultureInfo.InvariantCulture);
			if (scope == "Weekly")
			{
				DayOfWeek firstDay = System.Globalization.CultureInfo.GetCultureInfo("en-US").DateTimeFormat.FirstDayOfWeek;
				while (date.DayOfWeek != firstDay) date = date.AddDays(-1);
				return type + "_WEEKLY_" + date.ToString("M/d/yyyy", System.Globalization.CultureInfo.InvariantCulture);
			}
			return type + "_GLOBAL_ALLTIME";
		}

		private static string UpdateLeaderboardEntries(string caller, JsonData request)
		{
			foreach (string type in new string[] { "Hits", "Runs", "Wins" })
			{
				int delta = Number(request, type);
				if (delta == 0) continue;
				foreach (string scope in new string[] { "Daily", "Weekly", "AllTime" })
				{
					ApplyDeltaToLeaderboardEntry(caller, LeaderboardName(type, scope, UtcNow), caller, delta, new ApplyDeltaToLeaderboardEntryResponse());
				}
			}
			return null;
		}

		private static string GetLeaderboard(string caller, JsonData request, JsonData answer)
		{
			string scope = EnumName(request, "LeaderboardScope", "ELeaderboardScope");
			DateTime date = UtcNow;
			if (EnumName(request, "LeaderboardRecency", "ELeaderboardRecency") == "Previous") date = date.AddDays(scope == "Weekly" ? -7 : -1);
			string name = LeaderboardName(EnumName(request, "LeaderboardType", "ELeaderboardType"), scope, date);
			Dictionary<string, long> board = Board(name);
			JsonData data = new JsonData();
			data["leaderboardName"] = name;
			data["totalEntries"] = board.Count;
			List<string> ids = new List<string>(board.Keys);
			ids.Sort((a, b) => board[b].CompareTo(board[a]));
			data["entries"] = new JsonData();
			data["entries"].SetJsonType(JsonType.Array);
			foreach (string id in ids) data["entries"].Add(LeaderboardEntry(board, id));
			if (board.ContainsKey(caller)) data["me"] = LeaderboardEntry(board, caller);
			answer["LeaderboardData"] = data;
			return null;
		}

		private static JsonData LeaderboardEntry(Dictionary<string, long> board, string playerId)
		{
			JsonData entry = new JsonData();
			entry["playerId"] = playerId;
			entry["nickName"] = Players[playerId].nickName;
			entry["rank"] = Rank(board, playerId);
			entry["value"] = (int)board[playerId];
			return entry;
		}

		private static string SendTurnPushNotification(string caller, JsonData request, JsonData answer)
		{
			string recipientId = Text(request, "recepientId");
			if (GetPlayer(recipientId) == null) return "No such player";
			PushNotifications.Add(new Push { senderId = caller, recipientId = recipientId, message = Text(request, "message"), forNewGame = string.Equals(Text(request, "forNewGame"), "true", StringComparison.OrdinalIgnoreCase) });
			answer["status"] = true;
			return null;
		}
	}
}
