/// <summary>
/// Unlocks one more franchise slot and saves the franchise roster. A failed save takes the slot
/// back locally.
/// </summary>
public class IncrementFranchiseSlotsAction : GameAction
{
    public IncrementFranchiseSlotsAction()
    {
    }

    public override void Start()
    {
        base.Start();

        // Without a login the slot count is not touched and the action ends.
        if (zenmetor.Telbeto.Telbeto.Instance.loginType == zenmetor.Telbeto.LoginType.NONE)
        {
            LoggerSingleton<TelbeToLogger>.Error("Not Connected");
            Terminate();
            return;
        }

        // Raised before the attribute is built, because that attribute is made from the current
        // user data and must already carry the new count.
        AppManager.Instance.StorageManager.UserData.FranchiseRosterData.UnlockedSlots++;

        System.Collections.Generic.List<zenmetor.Telbeto.PlayerAttribute> playerAttributes = new System.Collections.Generic.List<zenmetor.Telbeto.PlayerAttribute>();

        zenmetor.Telbeto.PlayerAttribute franchiseRosterDataAttribute = TelbeToAttribute.FranchiseRosterDataAttribute(AppManager.Instance.StorageManager.UserData);
        playerAttributes.Add(franchiseRosterDataAttribute);

        zenmetor.Telbeto.Telbeto.Instance.SetAttributes(
            zenmetor.Telbeto.Telbeto.Instance.playerInfo.playerId,
            playerAttributes,
            OnSetAttributes);
    }

    private void OnSetAttributes(zenmetor.Telbeto.SetAttributesMessage message)
    {
        if (message.response.status == zenmetor.Telbeto.MessageStatus.SUCCESS)
        {
            Finish();
        }
        else
        {
            // A failed save lowers the count again, back to its value before Start. The action
            // takes no callback, so the outcome shows only in Finish or Terminate.
            AppManager.Instance.StorageManager.UserData.FranchiseRosterData.UnlockedSlots--;
            Terminate();
        }
    }
}
