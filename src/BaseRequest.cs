using LitJson;

/// <summary>
/// Subclasses set requestHandler so the server knows which handler should process the serialized
/// request.
/// </summary>
public abstract class BaseRequest
{
    protected BaseRequest()
    {
    }

    /// <summary>
    /// Gets or sets the name of the server handler for this request
    /// </summary>
    public string requestHandler { get; set; }

    public override string ToString()
    {
        // LitJSON serializes the public properties, including requestHandler, into the message
        // body.
        return JsonMapper.ToJson(this);
    }
}
