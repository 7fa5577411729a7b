/// <summary>
/// Steps of the storage manager's state machine, from configuration load through login to Ready.
/// </summary>
public enum StorageManagerState
{
	NotInitialized,
	ConfigurationLoadRequest,
	ConfigurationLoadInProgress,
	ConfigurationLoadProblem,
	ConfigurationLoadComplete,
	TelbetoInitializeRequest,
	TelbetoInitializeInProgress,
	TelbetoInitializeProblem,
	TelbetoInitializeCompleted,
	FacebookPluginInitializeCompleted,
	TelbetoLogin,
	TelbetoLoginOnly,
	TelbetoLoginRequestPending,
	TelbetoLoginRequestCompleted,
	TelbetoLoginRequestFailed,
	FacebookLoginPreRegisterRequest,
	FacebookLoginRequest,
	FacebookLoginInProgress,
	FacebookLoginCompleted,
	FacebookLoginFailed,
	FacebookLoginPostLogout,
	FacebookLogoutRequest,
	FacebookRegisterRequest,
	FacebookRegisterInProgress,
	FacebookRegisterCompleted,
	FacebookRegisterFailed,
	EmailLoginRequest,
	EmailLoginInProgress,
	EmailLoginCompleted,
	EmailLoginFailed,
	EmailLoginPostLogout,
	EmailLogoutRequest,
	EmailRegisterRequest,
	EmailRegisterInProgress,
	EmailRegisterCompleted,
	EmailRegisterFailed,
	LoadData,
	LoadingData,
	LoadDataCompleted,
	TaskInProgress,
	Ready,
	OK,
	Problem,
	NetworkProblem,
	Disconnected,
	Reconnecting,
	Reboot,
	Stop
}

public enum StorageManagerReturnCode
{
	Success,
	// A shortfall of the price's currency: its callers test it under each of these names.
	NotEnoughCurrency,
	NotEnoughHardCurrency = NotEnoughCurrency,
	ConsumablespackFailureNotEnoughCurrency = NotEnoughCurrency,
	PurchaseFailed
}

public enum StorageManagerLoginType
{
	Local,
	Device,
	Facebook,
	Email
}
