// Stands in for the data types, enums and status codes of the maker's Telbeto backend client library.
using System;
using System.Collections.Generic;

namespace zenmetor.Telbeto
{
	// The game compares the same status with all four "success" names, so they are ints of one value.
	public static class ErrorCode
	{
		public const int SUCCESS = 1;
		public const int NOT_LOGGED_IN = 2;
		public const int NOT_FOUND = 3;
		public const int REFUSED = 4;
	}

	public static class MessageStatus
	{
		public const int SUCCESS = ErrorCode.SUCCESS;
	}

	public static class ResponseStatus
	{
		public const int RESPONSE_OK = ErrorCode.SUCCESS;
	}

	public static class TelbetoResponseStatus
	{
		public const int REQUEST_SUCCESSFULL = ErrorCode.SUCCESS;
	}

	// Same numbers as the game's ECurrencyType (HARD, SOFT), which it casts to int for these calls.
	public static class CurrencyType
	{
		public const int HARD = 0;
		public const int SOFT = 1;
	}

	public enum LoginType { NONE, DEVICE, EMAIL, FACEBOOK, GOOGLE }

	public enum LoginState { LOGIN_PENDING, ALREADY_LOGGED_IN, ERROR }

	public enum ErrorType { NONE, CREDENTIAL_NOT_FOUND, AUTHENTICATION_FAILURE, PLAYER_EXISTS_ON_SEPARATE_STORE }

	public enum LogLevel { LOG_LEVEL_DEBUG, LOG_LEVEL_INFO, LOG_LEVEL_WARN, LOG_LEVEL_ERROR }

	public enum DisconnectReason { CONNECTION_LOST }

	public enum EntityType { PLAYER }

	public enum FacebookStatus { NOT_STARTED, LOGGING_IN, COMPLETE, ERROR }

	public enum GroupType_v2 { GROUP_BY_PLAYER }

	public enum PlayerCredentialType { NICKNAME, EMAIL, FACEBOOK, GOOGLE }

	public enum Endpoint { PROD }

	public class PlayerInfo
	{
		public string playerId { get; set; }
		public string nickName { get; set; }
	}

	public class PlayerAttribute
	{
		public string name { get; set; }
		public object value { get; set; }
	}

	public class GroupAttribute
	{
		public string name { get; set; }
		public object value { get; set; }
	}

	public class Currency
	{
		public int type { get; set; }
		public int value { get; set; }
	}

	public class MatchmakingScore
	{
		public string matchmakingId { get; set; }
		public string playerId { get; set; }
		public long score { get; set; }
	}

	public class RankedLeaderboardEntry
	{
		public string entityId { get; set; }
		public long score { get; set; }
		public int rank { get; set; }
	}

	public class ReceivedGroupInvite
	{
		public string invitationId { get; set; }
		public string groupId { get; set; }
		public PlayerInfo senderPlayerInfo { get; set; }
	}

	public class GroupInfo
	{
		public string groupId { get; set; }
		public List<PlayerInfo> members { get; set; }
		public List<GroupAttribute> attributes { get; set; }
	}

	public class CreateGroupRequest
	{
		public enum OwnerAbandonBehaviour { DELETE_GROUP, KEEP_GROUP }
	}

	public class ValidateInAppPurchaseRequest
	{
		public string receipt { get; set; }
	}

	// Base of the sign-in wrapper the game hands to InitTelbeto; the social plugin's Facebook object derives from it.
	public class FacebookWrapper
	{
		public bool Initialized() { return status == FacebookStatus.COMPLETE; }
		public string auth { get; set; }
		public string id { get; set; }
		public string name { get; set; }
		public FacebookStatus status { get; set; }
	}

	public static class PushNotification
	{
		public static List<string> channels = new List<string>();

		public static void Register(List<string> channelNames, bool enable)
		{
			channels = enable ? new List<string>(channelNames) : new List<string>();
		}
	}
}
