/// <summary>
/// Roster slots. The order is relied on: the lineup (Catcher to DesignatedHitter, values 0 to 8),
/// then Sub1 to Sub4, SP1 to SP5, LongRelief to Closer, and Inactive after every slot.
/// </summary>
public enum ERosterPositionType
{
	Catcher,
	FirstBase,
	SecondBase,
	ThirdBase,
	Shortstop,
	LeftField,
	CenterField,
	RightField,
	DesignatedHitter,
	Sub1,
	Sub2,
	Sub3,
	Sub4,
	SP1,
	SP2,
	SP3,
	SP4,
	SP5,
	LongRelief,
	RP1,
	RP2,
	SetupMan,
	Closer,
	Inactive,

	RF = RightField
}
