// Replacement of Sytazo.Udi.Service (services that a program offers through the board's local UDI device daemon):
// the request the daemon passes on to the service.
namespace Sytazo.Udi.Service;

/// <summary>
/// One request from the daemon to a service of this program; answer it with
/// <see cref="UdiServiceExtensions.ResponseAsync"/>.
/// </summary>
public class UdiServiceRequest
{
    /// <summary>
    /// The daemon's id of the request, which the response names.
    /// </summary>
    public required string Id { get; init; }

    /// <summary>
    /// The path requested, e.g. "/v1/residentsidebar/miniapps/get".
    /// </summary>
    public required string Request { get; init; }

    /// <summary>
    /// The JSON body of the request; null when it has none.
    /// </summary>
    public string? Data { get; init; }
}
