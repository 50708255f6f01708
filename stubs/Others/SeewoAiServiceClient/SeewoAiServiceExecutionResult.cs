// Replacement of SeewoAiServiceClient: the outcome of one call to the AI service.
namespace SeewoAiServiceClient;

/// <summary>
/// The outcome of a call to the AI service: <see cref="ErrorCode"/> is the service's code (0 on success) or -1 when the
/// call did not reach the service, then with the <see cref="Exception"/> that stopped it.
/// </summary>
public class SeewoAiServiceExecutionResult
{
    public bool IsSuccess { get; set; }

    public int ErrorCode { get; set; }

    public string? Message { get; set; }

    public Exception? Exception { get; set; }
}

/// <summary>
/// The outcome of a call to the AI service with the data it answered.
/// </summary>
public class SeewoAiServiceExecutionResult<T> : SeewoAiServiceExecutionResult
{
    public T? Data { get; set; }
}
