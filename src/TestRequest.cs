public class TestRequest : BaseRequest
{
    public TestRequest()
    {
        requestHandler = "baseball.handlers.TestHandler";
        // A fixed sample value, so the request always carries a payload.
        test = "Sample Tester";
    }

    /// <summary>
    /// Gets or sets the test.
    /// </summary>
    /// <value>The test.</value>
    public string test { get; set; }
}
