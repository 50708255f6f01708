using System;
using Sytazo.Udi.Service;

namespace JalviRa.Apis.Services.Udi;

/// <summary>
/// Offers the side bar's capabilities (mini-apps, handy tools) to other programs as a UDI service.
/// </summary>
public interface ISideBarCapabilityProvider
{
    /// <summary>
    /// A request for one of the side bar's routes, e.g. "/v1/residentsidebar/miniapps/get".
    /// </summary>
    event EventHandler<UdiServiceRequest>? RequestReceived;

    /// <summary>
    /// Answers <paramref name="request"/> with <paramref name="body"/> (JSON, or "").
    /// </summary>
    void Response(UdiServiceRequest request, string body);
}
