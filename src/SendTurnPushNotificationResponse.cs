using zenmetor.Telbeto;

public class SendTurnPushNotificationResponse : BaseResponse<SendTurnPushNotificationResponse>
{
    public SendTurnPushNotificationResponse()
    {
    }

    /// <summary>
    /// Gets or sets the status.
    /// </summary>
    /// <value>The status.</value>
    public bool status { get; set; }
}
