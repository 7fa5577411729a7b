/*
 * Gives each response type a static LitJson parser into itself.
 */
using LitJson;

public class BaseResponse<T>
{
    public BaseResponse()
    {
    }

    public static T FromJSON(string jsonString)
    {
        return JsonMapper.ToObject<T>(jsonString);
    }
}
