using System;

/// <summary>
/// Class representing a GameAction that Sends a CGS Message
/// </summary>
public class CGSMessageAction : GameAction
{
    /// <summary>
    /// Gets or sets the payload to send via cgs message
    /// </summary>
    /// <value>The payload.</value>
    private object _payload;

    /// <summary>
    /// Gets or sets the cgs id of the cgs api that will receive this message
    /// </summary>
    private string _cgsId;
    

    /// <summary>
    /// Gets or sets the callback for when this action completes
    /// </summary>
    /// <value>The callback.</value>
    private Action<bool> _callback;

    /// <summary>
    /// Initializes a new instance of the <see cref="CGSMessageAction"/> class.
    /// </summary>
    /// <param name="payload">is the object to send as a cgs message</param>
    /// <param name="cgsId"> is the cgsId of the cgs api that will receive this message</param>
    /// <param name="callback"> is the callback for a when this action completes and returns, providing success/failure status</param>
    public CGSMessageAction(object payload, string cgsId, Action<bool> callback)
    {
        this._payload = payload;
        this._cgsId = cgsId;
        this._callback = callback;
    }

    /// <summary>
    /// Starts this action
    /// </summary>
    public override void Start()
    {
        base.Start();

        // The action ends through Terminate before sending when no login type is set, so
        // OnTerminate fires and the callback reports failure.
        if(zenmetor.Telbeto.Telbeto.Instance.loginType == zenmetor.Telbeto.LoginType.NONE)
        {
            LoggerSingleton<TelbeToLogger>.Error("Not Connected");
            if (this._callback != null)
            {
                this._callback(false);
            }
            this.Terminate();
            return;
        }

        // The reply arrives asynchronously in CGSCallback, and the action stays in the Started
        // state until then.
        zenmetor.Telbeto.Telbeto.Instance.CustomGameServerMessage(this._payload, this._cgsId, this.CGSCallback, 0f);
    }

    /// <summary>
    /// Performed after the CGS Message returns
    /// </summary>
    /// <param name="customGameServerMessageMessage">is object that returns message status information</param>
    private void CGSCallback(zenmetor.Telbeto.CustomGameServerMessageMessage customGameServerMessageMessage)
    {
        // The user callback runs before Finish or Terminate, so it sees the action still in its
        // pre-finish state.
        if (customGameServerMessageMessage.response.status == zenmetor.Telbeto.TelbetoResponseStatus.REQUEST_SUCCESSFULL)
        {
            if (this._callback != null)
            {
                this._callback(true);
            }
            this.Finish();
        }
        else
        {
            if (this._callback != null)
            {
                this._callback(false);
            }
            this.Terminate();
        }
    }
}
