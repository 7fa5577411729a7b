using zenmetor.Telbeto;

public class SendTurnPushNotificationRequest : BaseRequest
{
    public SendTurnPushNotificationRequest()
    {
        // The parameterless constructor leaves recepientId and message null, and forNewGame false.
        requestHandler = "baseball.handlers.SendTurnPushNotificationHandler";
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SendTurnPushNotificationRequest"/> class.
    /// </summary>
    /// <param name="recepientId">Recepient identifier.</param>
    /// <param name="message">Message.</param>
    public SendTurnPushNotificationRequest(string recepientId, string message)
    {
        // The handler is set here too, because this constructor does not chain to the
        // parameterless one.
        requestHandler = "baseball.handlers.SendTurnPushNotificationHandler";
        this.recepientId = recepientId;
        // forNewGame is not set by this constructor and stays false unless assigned.
        this.message = message;
    }

    /// <summary>
    /// Gets or sets recepientId field
    /// </summary>
    public string recepientId { get; set; }

    /// <summary>
    /// Gets or sets message field
    /// </summary>
    public string message { get; set; }

    /// <summary>
    /// Gets or sets forNewGame field
    /// </summary>
    public bool forNewGame { get; set; }
}
