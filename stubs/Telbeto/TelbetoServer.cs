// Stands in for the game's server behind the Telbeto client: accounts, attributes, currencies, groups, invites,
// matchmaking scores, leaderboards and purchases, kept in memory for the process (Reset() clears them for tests).
using System;
using System.Collections.Generic;
using LitJson;
using Zenmetor.Plugins.AInAppPurchase;

namespace zenmetor.Telbeto
{
	public static partial class TelbetoServer
	{
		public class Player
		{
			public string playerId;
			public string nickName;
			public string store;
			public string deviceId;
			public string email;
			public string password;
			public string facebookId;
			public Dictionary<string, object> attributes = new Dictionary<string, object>();
			public Dictionary<int, int> currencies = new Dictionary<int, int>();
		}

		public class Group
		{
			public string groupId;
			public string groupType;
			public string ownerId;
			public CreateGroupRequest.OwnerAbandonBehaviour ownerAbandonBehaviour;
			public List<string> members = new List<string>();
			public Dictionary<string, object> attributes = new Dictionary<string, object>();
		}

		public class Invite
		{
			public string invitationId;
			public string groupId;
			public string senderId;
			public string recipientId;
		}

		public static Dictionary<string, Player> Players = new Dictionary<string, Player>();
		public static Dictionary<string, Group> Groups = new Dictionary<string, Group>();
		public static List<Invite> Invites = new List<Invite>();
		// matchmaking id -> player id -> score
		public static Dictionary<string, Dictionary<string, long>> MatchmakingScores = new Dictionary<string, Dictionary<string, long>>();
		// leaderboard name -> entity id -> value
		public static Dictionary<string, Dictionary<string, long>> Leaderboards = new Dictionary<string, Dictionary<string, long>>();
		public static HashSet<string> ConsumedReceipts = new HashSet<string>();
		private static int nextId;

		public static DateTime UtcNow { get { return DateTime.UtcNow; } }

		public static void Reset()
		{
			Players.Clear();
			Groups.Clear();
			Invites.Clear();
			MatchmakingScores.Clear();
			Leaderboards.Clear();
			ConsumedReceipts.Clear();
			PushNotifications.Clear();
			nextId = 0;
			Telbeto.Drop();
		}

		public static Player GetPlayer(string playerId)
		{
			Player player;
			return playerId != null && Players.TryGetValue(playerId, out player) ? player : null;
		}

		public static PlayerInfo Info(Player player)
		{
			return new PlayerInfo { playerId = player.playerId, nickName = player.nickName };
		}

		private static string NewId(string prefix)
		{
			return prefix + (++nextId);
		}

		private static bool Fail(TelbetoResponse response, int status, string description)
		{
			response.status = status;
			response.description = description;
			return false;
		}

		private static bool Ok(TelbetoResponse response, string caller)
		{
			if (caller == null)
			{
				return Fail(response, ErrorCode.NOT_LOGGED_IN, "Not logged in");
			}
			response.status = ErrorCode.SUCCESS;
			return true;
		}

		private static Player Find(Predicate<Player> match)
		{
			foreach (Player player in Players.Values)
			{
				if (match(player)) return player;
			}
			return null;
		}

		private static bool SameText(string a, string b)
		{
			return a != null && b != null && string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
		}

		// ---- accounts ----

		public static Player LoginDevice(string deviceId, string store)
		{
			Player player = Find(p => p.deviceId == deviceId);
			if (player == null)
			{
				player = new Player { playerId = NewId("player"), store = store, deviceId = deviceId };
				player.nickName = "Player" + player.playerId.Substring(6);
				Players[player.playerId] = player;
			}
			return player;
		}

		public static Player LoginEmail(string email, string password, string store, out ErrorType error)
		{
			Player player = Find(p => SameText(p.email, email));
			error = player == null ? ErrorType.CREDENTIAL_NOT_FOUND
				: player.password != password ? ErrorType.AUTHENTICATION_FAILURE
				: player.store != store ? ErrorType.PLAYER_EXISTS_ON_SEPARATE_STORE : ErrorType.NONE;
			return error == ErrorType.NONE ? player : null;
		}

		public static Player LoginFacebook(string facebookId, string store, out ErrorType error)
		{
			Player player = Find(p => p.facebookId == facebookId);
			error = player == null ? ErrorType.CREDENTIAL_NOT_FOUND
				: player.store != store ? ErrorType.PLAYER_EXISTS_ON_SEPARATE_STORE : ErrorType.NONE;
			return error == ErrorType.NONE ? player : null;
		}

		public static bool RegisterEmail(string caller, string email, string password)
		{
			Player player = GetPlayer(caller);
			if (player == null || string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password) || Find(p => SameText(p.email, email)) != null)
			{
				return false;
			}
			player.email = email;
			player.password = password;
			return true;
		}

		public static bool RegisterFacebook(string caller, string facebookId)
		{
			Player player = GetPlayer(caller);
			if (player == null || Find(p => p.facebookId == facebookId) != null)
			{
				return false;
			}
			player.facebookId = facebookId;
			return true;
		}

		public static void ForgotEmailPassword(string email, ForgotEmailPasswordResponse response)
		{
			if (Find(p => SameText(p.email, email)) == null)
			{
				Fail(response, ErrorCode.NOT_FOUND, "No account with this e-mail address");
				return;
			}
			response.status = ErrorCode.SUCCESS;
		}

		public static void UpdateEmailPassword(string email, string oldPassword, string newPassword, UpdateEmailPasswordResponse response)
		{
			Player player = Find(p => SameText(p.email, email));
			if (player == null || player.password != oldPassword || string.IsNullOrEmpty(newPassword))
			{
				Fail(response, ErrorCode.REFUSED, "Invalid e-mail or password");
				return;
			}
			player.password = newPassword;
			response.status = ErrorCode.SUCCESS;
		}

		public static bool ChangeNickName(string caller, string newName, List<string> suggestedNames)
		{
			Player player = GetPlayer(caller);
			if (player == null || string.IsNullOrEmpty(newName))
			{
				return false;
			}
			if (Find(p => p != player && SameText(p.nickName, newName)) == null)
			{
				player.nickName = newName;
				return true;
			}
			for (int i = 1; suggestedNames.Count < 3; i++)
			{
				if (Find(p => SameText(p.nickName, newName + i)) == null) suggestedNames.Add(newName + i);
			}
			return false;
		}

		public static void SearchForPlayers(string caller, PlayerCredentialType type, List<string> criteria, int maxResults, SearchForPlayersResponse response)
		{
			response.players = new List<PlayerInfo>();
			if (!Ok(response, caller)) return;
			foreach (Player player in Players.Values)
			{
				string key = type == PlayerCredentialType.NICKNAME ? player.nickName : type == PlayerCredentialType.EMAIL ? player.email : type == PlayerCredentialType.FACEBOOK ? player.facebookId : null;
				if (response.players.Count < maxResults && criteria.Exists(c => SameText(c, key)))
				{
					response.players.Add(Info(player));
				}
			}
		}

		// ---- attributes and currencies ----

		public static void SetAttributes(string caller, string playerId, List<PlayerAttribute> attributes, SetAttributesResponse response)
		{
			if (!Ok(response, caller)) return;
			if (playerId != caller)
			{
				Fail(response, ErrorCode.REFUSED, "Only the player's own attributes can be set");
				return;
			}
			foreach (PlayerAttribute attribute in attributes)
			{
				Players[caller].attributes[attribute.name] = attribute.value;
			}
		}

		public static void GetAttributes(string caller, string playerId, GetAttributesResponse response)
		{
			response.attributes = new List<PlayerAttribute>();
			if (!Ok(response, caller)) return;
			Player player = GetPlayer(playerId);
			if (player == null)
			{
				Fail(response, ErrorCode.NOT_FOUND, "No such player");
				return;
			}
			response.playerInfo = Info(player);
			foreach (KeyValuePair<string, object> attribute in player.attributes)
			{
				response.attributes.Add(new PlayerAttribute { name = attribute.Key, value = attribute.Value });
			}
		}

		public static void GetCurrencies(string caller, GetCurrenciesResponse response)
		{
			response.currencies = new List<Currency>();
			if (!Ok(response, caller)) return;
			foreach (KeyValuePair<int, int> currency in Players[caller].currencies)
			{
				response.currencies.Add(new Currency { type = currency.Key, value = currency.Value });
			}
			response.currencies.Sort((a, b) => a.type.CompareTo(b.type));
		}

		public static void SetCurrencies(string caller, List<Currency> currencies, SetCurrenciesResponse response)
		{
			if (!Ok(response, caller)) return;
			if (currencies.Exists(c => c.value < 0))
			{
				Fail(response, ErrorCode.REFUSED, "A currency cannot be negative");
				return;
			}
			foreach (Currency currency in currencies)
			{
				Players[caller].currencies[currency.type] = currency.value;
			}
		}

		public static void ApplyCurrencyDelta(string caller, int type, int delta, ApplyCurrencyDeltaResponse response)
		{
			if (!Ok(response, caller)) return;
			int value;
			Players[caller].currencies.TryGetValue(type, out value);
			if (value + delta < 0)
			{
				Fail(response, ErrorCode.REFUSED, "Insufficient funds");
				return;
			}
			Players[caller].currencies[type] = value + delta;
		}

		// ---- matchmaking ----

		public static void SetMatchmakingScores(string caller, List<MatchmakingScore> scores, SetMatchmakingScoresResponse response)
		{
			if (!Ok(response, caller)) return;
			foreach (MatchmakingScore score in scores)
			{
				if (!MatchmakingScores.ContainsKey(score.matchmakingId)) MatchmakingScores[score.matchmakingId] = new Dictionary<string, long>();
				MatchmakingScores[score.matchmakingId][score.playerId] = score.score;
			}
		}

		public static void GetMatchmakingPlayers(string caller, string matchmakingId, long minScore, long maxScore, int maxResults, GetMatchmakingPlayersResponse response)
		{
			response.players = new List<PlayerInfo>();
			if (!Ok(response, caller) || !MatchmakingScores.ContainsKey(matchmakingId)) return;
			foreach (KeyValuePair<string, long> score in MatchmakingScores[matchmakingId])
			{
				if (score.Key != caller && score.Value >= minScore && score.Value <= maxScore && response.players.Count < maxResults && Players.ContainsKey(score.Key))
				{
					response.players.Add(Info(Players[score.Key]));
				}
			}
		}

		// ---- groups and invites ----

		public static void CreateGroup(string caller, string groupId, string groupType, List<GroupAttribute> attributes, bool join, CreateGroupRequest.OwnerAbandonBehaviour ownerAbandonBehaviour, CreateGroupResponse response)
		{
			if (!Ok(response, caller)) return;
			if (string.IsNullOrEmpty(groupId)) groupId = NewId("group");
			if (Groups.ContainsKey(groupId))
			{
				Fail(response, ErrorCode.REFUSED, "Group exists");
				return;
			}
			Group group = new Group { groupId = groupId, groupType = groupType, ownerId = caller, ownerAbandonBehaviour = ownerAbandonBehaviour };
			if (join) group.members.Add(caller);
			foreach (GroupAttribute attribute in attributes)
			{
				group.attributes[attribute.name] = attribute.value;
			}
			Groups[groupId] = group;
			response.groupId = groupId;
		}

		public static void GetMyGroups(string caller, string groupType, GetMyGroupsResponse response)
		{
			response.groups = new List<GroupInfo>();
			if (!Ok(response, caller)) return;
			foreach (Group group in Groups.Values)
			{
				if (group.groupType == groupType && group.members.Contains(caller))
				{
					response.groups.Add(new GroupInfo { groupId = group.groupId, members = group.members.ConvertAll(m => Info(Players[m])), attributes = Attributes(group) });
				}
			}
		}

		private static List<GroupAttribute> Attributes(Group group)
		{
			List<GroupAttribute> attributes = new List<GroupAttribute>();
			foreach (KeyValuePair<string, object> attribute in group.attributes)
			{
				attributes.Add(new GroupAttribute { name = attribute.Key, value = attribute.Value });
			}
			return attributes;
		}

		public static void GetGroupAttributes(string caller, string groupId, GetGroupAttributesResponse response)
		{
			response.attributes = new List<GroupAttribute>();
			if (!Ok(response, caller)) return;
			if (!Groups.ContainsKey(groupId))
			{
				Fail(response, ErrorCode.NOT_FOUND, "No group " + groupId);
				return;
			}
			response.attributes = Attributes(Groups[groupId]);
		}

		private static Group MyGroup(string caller, string groupId, TelbetoResponse response)
		{
			Group group;
			if (!Ok(response, caller)) return null;
			if (!Groups.TryGetValue(groupId, out group) || !group.members.Contains(caller))
			{
				Fail(response, ErrorCode.NOT_FOUND, "Not a member of group " + groupId);
				return null;
			}
			return group;
		}

		public static void SetGroupAttributes(string caller, string groupId, List<GroupAttribute> attributes, SetGroupAttributesResponse response)
		{
			Group group = MyGroup(caller, groupId, response);
			if (group == null) return;
			foreach (GroupAttribute attribute in attributes)
			{
				group.attributes[attribute.name] = attribute.value;
			}
		}

		public static void SendJoinGroupInvite(string caller, string groupId, string playerId, SendJoinGroupInviteResponse response)
		{
			Group group = MyGroup(caller, groupId, response);
			if (group == null) return;
			if (!Players.ContainsKey(playerId) || group.members.Contains(playerId))
			{
				Fail(response, ErrorCode.REFUSED, "Player cannot be invited");
				return;
			}
			Invites.Add(new Invite { invitationId = NewId("invite"), groupId = groupId, senderId = caller, recipientId = playerId });
		}

		public static void GetMyReceivedGroupInvites(string caller, string groupType, GetMyReceivedGroupInvitesResponse response)
		{
			response.receivedGroupInvites = new List<ReceivedGroupInvite>();
			if (!Ok(response, caller)) return;
			foreach (Invite invite in Invites)
			{
				if (invite.recipientId == caller && Groups[invite.groupId].groupType == groupType)
				{
					response.receivedGroupInvites.Add(new ReceivedGroupInvite { invitationId = invite.invitationId, groupId = invite.groupId, senderPlayerInfo = Info(Players[invite.senderId]) });
				}
			}
		}

		public static void AcceptJoinGroupInvite(string caller, string invitationId, AcceptJoinGroupInviteResponse response)
		{
			response.invitationId = invitationId;
			if (!Ok(response, caller)) return;
			Invite invite = Invites.Find(i => i.invitationId == invitationId && i.recipientId == caller);
			if (invite == null)
			{
				Fail(response, ErrorCode.NOT_FOUND, "No such invitation");
				return;
			}
			Invites.Remove(invite);
			Groups[invite.groupId].members.Add(caller);
		}

		// ---- leaderboards ----

		private static Dictionary<string, long> Board(string name)
		{
			if (!Leaderboards.ContainsKey(name)) Leaderboards[name] = new Dictionary<string, long>();
			return Leaderboards[name];
		}

		// Rank 1 is the highest value.
		private static int Rank(Dictionary<string, long> board, string entityId)
		{
			int rank = 1;
			foreach (long value in board.Values)
			{
				if (value > board[entityId]) rank++;
			}
			return rank;
		}

		public static void ApplyDeltaToLeaderboardEntry(string caller, string name, string entityId, long delta, ApplyDeltaToLeaderboardEntryResponse response)
		{
			response.leaderboardName = name;
			if (!Ok(response, caller)) return;
			long value;
			Board(name).TryGetValue(entityId, out value);
			Board(name)[entityId] = value + delta;
		}

		// With no entity ids, every entry of the leaderboard is returned, best first.
		public static void GetLeaderboardEntries(string caller, string name, List<string> entityIds, GetLeaderboardEntriesResponse response)
		{
			response.entries = new List<RankedLeaderboardEntry>();
			if (!Ok(response, caller)) return;
			Dictionary<string, long> board = Board(name);
			foreach (string entityId in board.Keys)
			{
				if (entityIds == null || entityIds.Contains(entityId))
				{
					response.entries.Add(new RankedLeaderboardEntry { entityId = entityId, score = board[entityId], rank = Rank(board, entityId) });
				}
			}
			response.entries.Sort((a, b) => a.rank.CompareTo(b.rank));
		}

		public static void RemoveLeaderboardEntry(string caller, string name, string entityId, RemoveLeaderboardEntryResponse response)
		{
			if (!Ok(response, caller)) return;
			if (!Board(name).Remove(entityId))
			{
				Fail(response, ErrorCode.NOT_FOUND, "No such entry");
			}
		}

		// ---- purchases ----

		// A receipt is the store's purchase JSON with its "productId"; only a test that set the billing stand-in to paid gets S_OK.
		public static void ValidateInAppPurchase(string caller, string receipt, ValidateInAppPurchaseResponse response)
		{
			response.status = ValidateInAppPurchaseResponse.Status.S_INVALID_RECEIPT;
			if (caller == null || !BillingStandIn.Paid || string.IsNullOrEmpty(receipt) || ConsumedReceipts.Contains(receipt)) return;
			try
			{
				JsonData purchase = JsonMapper.ToObject(receipt);
				if (purchase.IsObject && purchase.ContainsKey("productId"))
				{
					response.productId = purchase["productId"].ToString();
					response.status = ValidateInAppPurchaseResponse.Status.S_OK;
				}
			}
			catch (JsonException)
			{
			}
		}

		public static bool ConsumeInAppPurchase(string caller, string receipt)
		{
			return caller != null && !string.IsNullOrEmpty(receipt) && ConsumedReceipts.Add(receipt);
		}
	}
}
