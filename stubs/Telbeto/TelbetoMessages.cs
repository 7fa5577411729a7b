// Stands in for the reply messages of the maker's Telbeto backend client (each call's callback gets one).
using System.Collections.Generic;

namespace zenmetor.Telbeto
{
	public class TelbetoResponse
	{
		public int status { get; set; }
		public string description { get; set; }
	}

	public class TelbetoMessage<T> where T : new()
	{
		public T response { get; set; }

		public TelbetoMessage() { response = new T(); }
	}

	public class SetAttributesResponse : TelbetoResponse { }
	public class SetAttributesMessage : TelbetoMessage<SetAttributesResponse> { }

	public class GetAttributesResponse : TelbetoResponse
	{
		public PlayerInfo playerInfo { get; set; }
		public List<PlayerAttribute> attributes { get; set; }
	}
	public class GetAttributesMessage : TelbetoMessage<GetAttributesResponse> { }

	public class GetCurrenciesResponse : TelbetoResponse
	{
		public List<Currency> currencies { get; set; }
	}
	public class GetCurrenciesMessage : TelbetoMessage<GetCurrenciesResponse> { }

	public class SetCurrenciesResponse : TelbetoResponse { }
	public class SetCurrenciesMessage : TelbetoMessage<SetCurrenciesResponse> { }

	public class ApplyCurrencyDeltaResponse : TelbetoResponse { }
	public class ApplyCurrencyDeltaMessage : TelbetoMessage<ApplyCurrencyDeltaResponse> { }

	public class SetMatchmakingScoresResponse : TelbetoResponse { }
	public class SetMatchmakingScoresMessage : TelbetoMessage<SetMatchmakingScoresResponse> { }

	public class GetMatchmakingPlayersResponse : TelbetoResponse
	{
		public List<PlayerInfo> players { get; set; }
	}
	public class GetMatchmakingPlayersMessage : TelbetoMessage<GetMatchmakingPlayersResponse> { }

	public class SearchForPlayersResponse : TelbetoResponse
	{
		public List<PlayerInfo> players { get; set; }
	}
	public class SearchForPlayersMessage : TelbetoMessage<SearchForPlayersResponse> { }

	public class CreateGroupResponse : TelbetoResponse
	{
		public string groupId { get; set; }
	}
	public class CreateGroupMessage : TelbetoMessage<CreateGroupResponse> { }

	public class GetMyGroupsResponse : TelbetoResponse
	{
		public List<GroupInfo> groups { get; set; }
	}
	public class GetMyGroupsMessage : TelbetoMessage<GetMyGroupsResponse> { }

	public class GetGroupAttributesResponse : TelbetoResponse
	{
		public List<GroupAttribute> attributes { get; set; }
	}
	public class GetGroupAttributesMessage : TelbetoMessage<GetGroupAttributesResponse> { }

	public class SetGroupAttributesResponse : TelbetoResponse { }
	public class SetGroupAttributesMessage : TelbetoMessage<SetGroupAttributesResponse> { }

	public class SendJoinGroupInviteResponse : TelbetoResponse { }
	public class SendJoinGroupInviteMessage : TelbetoMessage<SendJoinGroupInviteResponse> { }

	public class GetMyReceivedGroupInvitesResponse : TelbetoResponse
	{
		public List<ReceivedGroupInvite> receivedGroupInvites { get; set; }
	}
	public class GetMyReceivedGroupInvitesMessage : TelbetoMessage<GetMyReceivedGroupInvitesResponse> { }

	public class AcceptJoinGroupInviteResponse : TelbetoResponse
	{
		public string invitationId { get; set; }
	}
	public class AcceptJoinGroupInviteMessage : TelbetoMessage<AcceptJoinGroupInviteResponse> { }

	public class GetLeaderboardEntriesResponse : TelbetoResponse
	{
		public List<RankedLeaderboardEntry> entries { get; set; }
	}
	public class GetLeaderboardEntriesMessage : TelbetoMessage<GetLeaderboardEntriesResponse> { }

	public class ApplyDeltaToLeaderboardEntryResponse : TelbetoResponse
	{
		public string leaderboardName { get; set; }
	}
	public class ApplyDeltaToLeaderboardEntryMessage : TelbetoMessage<ApplyDeltaToLeaderboardEntryResponse> { }

	public class RemoveLeaderboardEntryResponse : TelbetoResponse { }
	public class RemoveLeaderboardEntryMessage : TelbetoMessage<RemoveLeaderboardEntryResponse> { }

	public class ForgotEmailPasswordResponse : TelbetoResponse { }
	public class ForgotEmailPasswordMessage : TelbetoMessage<ForgotEmailPasswordResponse> { }

	public class UpdateEmailPasswordResponse : TelbetoResponse { }
	public class UpdateEmailPasswordMessage : TelbetoMessage<UpdateEmailPasswordResponse> { }

	// payload is the JSON text the custom game server answered with.
	public class CustomGameServerMessageResponse : TelbetoResponse
	{
		public string errorType { get; set; }
		public object payload { get; set; }
	}
	public class CustomGameServerMessageMessage : TelbetoMessage<CustomGameServerMessageResponse> { }

	public class ValidateInAppPurchaseResponse
	{
		public enum Status { S_OK, S_INVALID_RECEIPT }

		public Status status { get; set; }
		public string productId { get; set; }
	}
	public class ValidateInAppPurchaseMessage : TelbetoMessage<ValidateInAppPurchaseResponse>
	{
		public ValidateInAppPurchaseRequest request { get; set; }
	}
}
