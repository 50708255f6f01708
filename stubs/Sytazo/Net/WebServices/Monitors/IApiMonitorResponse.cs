// Replacement of Sytazo.Net.WebServices.Monitors (the maker's API monitoring): the marker of a monitored reply.
namespace Sytazo.Net.WebServices.Monitors;

/// <summary>
/// Marks a reply whose outcome API monitoring may record.
/// </summary>
public interface IApiMonitorResponse
{
}
