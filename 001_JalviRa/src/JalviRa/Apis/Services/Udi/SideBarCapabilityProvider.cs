/*
 * Registers the side bar's routes with the UDI client when constructed and forwards each incoming
 * request to RequestReceived subscribers, who answer it by calling Response with the same request.
 */
using System;
using DotNetCampus.Logging;
using Sytazo.Udi.Service;

namespace JalviRa.Apis.Services.Udi;

/// <summary>
/// Serves the side bar's routes through the UDI daemon and passes each request to <see cref="RequestReceived"/>.
/// </summary>
public class SideBarCapabilityProvider : ISideBarCapabilityProvider
{
    private static readonly string[] Routes =
    [
        "/v1/residentsidebar/miniapps/get",
        "/v1/residentsidebar/miniapps/local/installed/get",
        "/v1/residentsidebar/miniapps/open",
        "/v1/residentsidebar/handy/home/activate",
        "/v1/residentsidebar/handy/home/type",
    ];

    public SideBarCapabilityProvider()
    {
        // With no subscriber attached yet, a request is only logged.
        Esb.UdiClient.AddServiceHandler(Routes, request =>
        {
            Log.Info($"[SideBarCapability] Request {request.Request} {request.Data}");
            RequestReceived?.Invoke(this, request);
        });
    }

    public event EventHandler<UdiServiceRequest>? RequestReceived;

    public void Response(UdiServiceRequest request, string body)
    {
        Log.Info($"[SideBarCapability] Response {request.Request} {body}");
        // The task is discarded, so Response returns without waiting for the answer to be sent.
        _ = Esb.UdiClient.ResponseAsync(request, body);
    }
}
