/// <summary>
/// Carries a single error Message text.
/// </summary>
public class ResponseError
{
    public string Message { get; set; }
}
