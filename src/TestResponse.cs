using zenmetor.Telbeto;

public class TestResponse : BaseResponse<TestResponse>
{
    public TestResponse()
    {
    }

    /// <summary>
    /// Gets or sets the data.
    /// </summary>
    /// <value>The data.</value>
    public string data { get; set; }
}
