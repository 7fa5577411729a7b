/// <summary>
/// What a reward gives; configuration names these in its Reward attributes.
/// </summary>
public enum RewardType
{
	None,
	Nothing,
	SoftCurrency,
	HardCurrency,
	EnergyBar,
	IceWrap,
	BonusGame,
	FranchisePlayerCoin,
	Number1DraftPick,
	FirstRoundDraftPick,
	SecondRoundDraftPick,
	LateRoundDraftPick
}
