// Stands in for the maker's Telbeto backend client: every call is answered by TelbetoServer, the reply arriving on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace zenmetor.Telbeto
{
	public class Telbeto
	{
		private static Telbeto instance;

		public static Telbeto Instance
		{
			get
			{
				if (instance == null) instance = new Telbeto();
				return instance;
			}
		}

		// Forgets the session (TelbetoServer.Reset).
		internal static void Drop()
		{
			instance = null;
			TelbetoReplies.Clear();
		}

		private bool initialized;
		private FacebookWrapper facebook;

		public PlayerInfo playerInfo { get; private set; }
		public LoginType loginType { get; private set; }
		public ErrorType loginError { get; private set; }
		public string emailAddress { get; private set; }
		public string store { get; private set; }

		private Telbeto()
		{
			playerInfo = new PlayerInfo();
		}

		// The logged-in player's id as the server sees it, or null.
		private string Me
		{
			get { return loginType == LoginType.NONE ? null : playerInfo.playerId; }
		}

		private static void Reply<T>(Action<T> callback, T message)
		{
			if (callback != null) TelbetoReplies.Post(delegate { callback(message); });
		}

		public void InitTelbeto(string gameId, FacebookWrapper facebook, Action<string, LogLevel, int> logCallback, Action<DisconnectReason, string> disconnectCallback, Action<Exception, List<System.Diagnostics.StackFrame>> exceptionCallback, Endpoint endpoint, int instanceNumber, string store, bool secure, bool reconnect)
		{
			this.facebook = facebook;
			this.store = store;
			initialized = true;
		}

		public void Think()
		{
			TelbetoReplies.Pump();
		}

		public DateTime? GetUtcTime()
		{
			return initialized ? (DateTime?)TelbetoServer.UtcNow : null;
		}

		// ---- login ----

		private LoginState StartLogin(TelbetoServer.Player player, ErrorType error, LoginType type, string email, Action<bool> callback)
		{
			TelbetoReplies.Post(delegate
			{
				loginError = error;
				if (player != null)
				{
					playerInfo = TelbetoServer.Info(player);
					loginType = type;
					emailAddress = email;
				}
				if (callback != null) callback(player != null);
			});
			return LoginState.LOGIN_PENDING;
		}

		public LoginState Login(Action<bool> callback)
		{
			if (!initialized) return LoginState.ERROR;
			if (loginType != LoginType.NONE) return LoginState.ALREADY_LOGGED_IN;
			return StartLogin(TelbetoServer.LoginDevice(SystemInfo.deviceUniqueIdentifier, store), ErrorType.NONE, LoginType.DEVICE, null, callback);
		}

		public LoginState LoginEmailPlayer(string email, string password, Action<bool> callback)
		{
			if (!initialized) return LoginState.ERROR;
			if (loginType != LoginType.NONE) return LoginState.ALREADY_LOGGED_IN;
			ErrorType error;
			TelbetoServer.Player player = TelbetoServer.LoginEmail(email, password, store, out error);
			return StartLogin(player, error, LoginType.EMAIL, email, callback);
		}

		public LoginState LoginFacebookPlayer(Action<bool> callback)
		{
			if (!initialized || facebook == null || string.IsNullOrEmpty(facebook.id))
			{
				loginError = ErrorType.AUTHENTICATION_FAILURE;
				return LoginState.ERROR;
			}
			if (loginType != LoginType.NONE) return LoginState.ALREADY_LOGGED_IN;
			ErrorType error;
			TelbetoServer.Player player = TelbetoServer.LoginFacebook(facebook.id, store, out error);
			return StartLogin(player, error, LoginType.FACEBOOK, null, callback);
		}

		// Registration adds the credential to the logged-in player's account.
		public LoginState RegisterEmail(string email, string password, Action<bool> callback)
		{
			if (Me == null) return LoginState.ERROR;
			bool registered = TelbetoServer.RegisterEmail(Me, email, password);
			return StartLogin(registered ? TelbetoServer.GetPlayer(Me) : null, registered ? ErrorType.NONE : ErrorType.AUTHENTICATION_FAILURE, LoginType.EMAIL, email, callback);
		}

		public LoginState RegisterFacebook(Action<bool> callback)
		{
			if (Me == null || facebook == null || string.IsNullOrEmpty(facebook.id)) return LoginState.ERROR;
			bool registered = TelbetoServer.RegisterFacebook(Me, facebook.id);
			return StartLogin(registered ? TelbetoServer.GetPlayer(Me) : null, registered ? ErrorType.NONE : ErrorType.AUTHENTICATION_FAILURE, LoginType.FACEBOOK, null, callback);
		}

		public void Logout(Action callback)
		{
			TelbetoReplies.Post(delegate
			{
				loginType = LoginType.NONE;
				playerInfo = new PlayerInfo();
				emailAddress = null;
				if (callback != null) callback();
			});
		}

		public void ForgotEmailPassword(string email, string gameId, Action<ForgotEmailPasswordMessage> callback, float timeout)
		{
			ForgotEmailPasswordMessage message = new ForgotEmailPasswordMessage();
			TelbetoServer.ForgotEmailPassword(email, message.response);
			Reply(callback, message);
		}

		public void UpdateEmailPassword(string email, string oldPassword, string newPassword, string gameId, Action<UpdateEmailPasswordMessage> callback, float timeout)
		{
			UpdateEmailPasswordMessage message = new UpdateEmailPasswordMessage();
			TelbetoServer.UpdateEmailPassword(email, oldPassword, newPassword, message.response);
			Reply(callback, message);
		}

		public void ChangeNickName(string oldName, string newName, Action<bool, List<string>> callback)
		{
			List<string> suggestedNames = new List<string>();
			bool changed = TelbetoServer.ChangeNickName(Me, newName, suggestedNames);
			TelbetoReplies.Post(delegate
			{
				if (changed) playerInfo.nickName = newName;
				if (callback != null) callback(changed, suggestedNames);
			});
		}

		public void SearchForPlayers(PlayerCredentialType type, List<string> criteria, int maxResults, Action<SearchForPlayersMessage> callback, float timeout)
		{
			SearchForPlayersMessage message = new SearchForPlayersMessage();
			TelbetoServer.SearchForPlayers(Me, type, criteria, maxResults, message.response);
			Reply(callback, message);
		}

		// ---- attributes and currencies ----

		public void SetAttributes(string playerId, List<PlayerAttribute> attributes, Action<SetAttributesMessage> callback, float timeout = 0f)
		{
			SetAttributesMessage message = new SetAttributesMessage();
			TelbetoServer.SetAttributes(Me, playerId, attributes, message.response);
			Reply(callback, message);
		}

		public void GetAttributes(string playerId, Action<GetAttributesMessage> callback)
		{
			GetAttributesMessage message = new GetAttributesMessage();
			TelbetoServer.GetAttributes(Me, playerId, message.response);
			Reply(callback, message);
		}

		public void GetCurrencies(Action<GetCurrenciesMessage> callback)
		{
			GetCurrenciesMessage message = new GetCurrenciesMessage();
			TelbetoServer.GetCurrencies(Me, message.response);
			Reply(callback, message);
		}

		public void SetCurrencies(List<Currency> currencies, Action<SetCurrenciesMessage> callback)
		{
			SetCurrenciesMessage message = new SetCurrenciesMessage();
			TelbetoServer.SetCurrencies(Me, currencies, message.response);
			Reply(callback, message);
		}

		public void ApplyCurrencyDelta(int type, int delta, Action<ApplyCurrencyDeltaMessage> callback)
		{
			ApplyCurrencyDeltaMessage message = new ApplyCurrencyDeltaMessage();
			TelbetoServer.ApplyCurrencyDelta(Me, type, delta, message.response);
			Reply(callback, message);
		}

		// ---- matchmaking ----

		public void SetMatchmakingScores(List<MatchmakingScore> scores, Action<SetMatchmakingScoresMessage> callback)
		{
			SetMatchmakingScoresMessage message = new SetMatchmakingScoresMessage();
			TelbetoServer.SetMatchmakingScores(Me, scores, message.response);
			Reply(callback, message);
		}

		// Other players whose score under matchmakingId lies in [minScore, maxScore].
		public void GetMatchmakingPlayers(string matchmakingId, long minScore, long maxScore, int maxResults, Action<GetMatchmakingPlayersMessage> callback)
		{
			GetMatchmakingPlayersMessage message = new GetMatchmakingPlayersMessage();
			TelbetoServer.GetMatchmakingPlayers(Me, matchmakingId, minScore, maxScore, maxResults, message.response);
			Reply(callback, message);
		}

		// ---- groups ----

		public void CreateGroup(string groupId, string groupType, List<GroupAttribute> attributes, bool join, CreateGroupRequest.OwnerAbandonBehaviour ownerAbandonBehaviour, Action<CreateGroupMessage> callback)
		{
			CreateGroupMessage message = new CreateGroupMessage();
			TelbetoServer.CreateGroup(Me, groupId, groupType, attributes, join, ownerAbandonBehaviour, message.response);
			Reply(callback, message);
		}

		public void GetMyGroups(string groupType, Action<GetMyGroupsMessage> callback)
		{
			GetMyGroupsMessage message = new GetMyGroupsMessage();
			TelbetoServer.GetMyGroups(Me, groupType, message.response);
			Reply(callback, message);
		}

		public void GetGroupAttributes(string groupId, Action<GetGroupAttributesMessage> callback)
		{
			GetGroupAttributesMessage message = new GetGroupAttributesMessage();
			TelbetoServer.GetGroupAttributes(Me, groupId, message.response);
			Reply(callback, message);
		}

		public void SetGroupAttributes(string groupId, List<GroupAttribute> attributes, Action<SetGroupAttributesMessage> callback)
		{
			SetGroupAttributesMessage message = new SetGroupAttributesMessage();
			TelbetoServer.SetGroupAttributes(Me, groupId, attributes, message.response);
			Reply(callback, message);
		}

		public void SendJoinGroupInvite(string groupId, string playerId, Action<SendJoinGroupInviteMessage> callback)
		{
			SendJoinGroupInviteMessage message = new SendJoinGroupInviteMessage();
			TelbetoServer.SendJoinGroupInvite(Me, groupId, playerId, message.response);
			Reply(callback, message);
		}

		public void GetMyReceivedGroupInvites(string groupType, Action<GetMyReceivedGroupInvitesMessage> callback, float timeout)
		{
			GetMyReceivedGroupInvitesMessage message = new GetMyReceivedGroupInvitesMessage();
			TelbetoServer.GetMyReceivedGroupInvites(Me, groupType, message.response);
			Reply(callback, message);
		}

		public void AcceptJoinGroupInvite(string invitationId, GroupType_v2 groupType, Action<AcceptJoinGroupInviteMessage> callback, float timeout)
		{
			AcceptJoinGroupInviteMessage message = new AcceptJoinGroupInviteMessage();
			TelbetoServer.AcceptJoinGroupInvite(Me, invitationId, message.response);
			Reply(callback, message);
		}

		// ---- leaderboards ----

		public void ApplyDeltaToLeaderboardEntry(string leaderboardName, string entityId, int delta, Action<ApplyDeltaToLeaderboardEntryMessage> callback)
		{
			ApplyDeltaToLeaderboardEntryMessage message = new ApplyDeltaToLeaderboardEntryMessage();
			TelbetoServer.ApplyDeltaToLeaderboardEntry(Me, leaderboardName, entityId, delta, message.response);
			Reply(callback, message);
		}

		// entityIds == null reads every entry, best first.
		public void GetLeaderboardEntries(string leaderboardName, List<string> entityIds, EntityType entityType, Action<GetLeaderboardEntriesMessage> callback)
		{
			GetLeaderboardEntriesMessage message = new GetLeaderboardEntriesMessage();
			TelbetoServer.GetLeaderboardEntries(Me, leaderboardName, entityIds, message.response);
			Reply(callback, message);
		}

		public void RemoveLeaderboardEntry(string leaderboardName, string entityId, Action<RemoveLeaderboardEntryMessage> callback)
		{
			RemoveLeaderboardEntryMessage message = new RemoveLeaderboardEntryMessage();
			TelbetoServer.RemoveLeaderboardEntry(Me, leaderboardName, entityId, message.response);
			Reply(callback, message);
		}

		// ---- custom game server ----

		public void CustomGameServerMessage(object payload, string cgsId, Action<CustomGameServerMessageMessage> callback, float timeout = 0f)
		{
			CustomGameServerMessageMessage message = new CustomGameServerMessageMessage();
			TelbetoServer.CustomGameServerMessage(Me, payload, message.response);
			Reply(callback, message);
		}

		// ---- purchases ----

		public void ValidateInAppPurchase(string receipt, Action<ValidateInAppPurchaseMessage> callback)
		{
			ValidateInAppPurchaseMessage message = new ValidateInAppPurchaseMessage();
			message.request = new ValidateInAppPurchaseRequest { receipt = receipt };
			TelbetoServer.ValidateInAppPurchase(Me, receipt, message.response);
			Reply(callback, message);
		}

		public void ConsumeInAppPurchase(string receipt, Action<bool> callback)
		{
			Reply(callback, TelbetoServer.ConsumeInAppPurchase(Me, receipt));
		}
	}

	// Delivers the replies: a hidden GameObject's Update runs each reply on a frame after the call.
	public class TelbetoReplies : MonoBehaviour
	{
		private static TelbetoReplies pump;
		private static List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();

		public static void Post(Action reply)
		{
			queue.Add(new KeyValuePair<int, Action>(Time.frameCount, reply));
			Pump();
		}

		public static void Pump()
		{
			if (pump == null && queue.Count > 0)
			{
				GameObject go = new GameObject("TelbetoReplies");
				UnityEngine.Object.DontDestroyOnLoad(go);
				pump = go.AddComponent<TelbetoReplies>();
			}
		}

		public static void Clear()
		{
			queue.Clear();
		}

		private void Update()
		{
			int frame = Time.frameCount;
			int index;
			while ((index = queue.FindIndex(e => e.Key < frame)) >= 0)
			{
				Action reply = queue[index].Value;
				queue.RemoveAt(index);
				reply();
			}
		}
	}
}
