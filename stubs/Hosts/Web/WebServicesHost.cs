// Stand-in, not the real services: the maker's web hosts that the program names (*.example), reached by name through
// the HTTP(S) proxy this host runs on 127.0.0.1 (HTTP_PROXY/HTTPS_PROXY), with TLS from the stand-in CA. Direct calls to
// the proxy's own address under /_control are the control calls (listed on WebServices).
using System.Net;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Server.Kestrel.Https;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace JalviRa.Hosts.Web;

/// <summary>
/// The proxy on <c>port</c> (0 picks one; <see cref="ProxyAddress"/> tells) and the web stand-ins behind it. At start it
/// writes the CA and the CA bundle (<see cref="CertificateAuthority.WriteFiles"/>; <c>caBundleFile</c> null means
/// $STANDIN_CA_BUNDLE or the temp folder).
/// </summary>
public sealed class WebServicesHost(int port = 17002, string? caBundleFile = null) : IStandInHost
{
    private WebApplication? _app;
    private HttpProxy? _proxy;

    /// <summary>
    /// http://127.0.0.1:{port}: the value for HTTP_PROXY and HTTPS_PROXY, and the base of the control calls.
    /// </summary>
    public Uri ProxyAddress { get; private set; } = null!;

    public string CaFile { get; private set; } = "";

    /// <summary>
    /// The value for SSL_CERT_FILE.
    /// </summary>
    public string CaBundleFile { get; private set; } = "";

    public async Task StartAsync(HostContext context, CancellationToken cancellationToken)
    {
        var ca = CertificateAuthority.Shared;
        (CaFile, CaBundleFile) = ca.WriteFiles(caBundleFile);
        var services = new WebServices(context);
        var builder = CreateBuilder();
        builder.WebHost.ConfigureKestrel(kestrel =>
        {
            kestrel.Listen(IPAddress.Loopback, 0);
            kestrel.Listen(IPAddress.Loopback, 0, listen => listen.UseHttps(new HttpsConnectionAdapterOptions
            {
                ServerCertificateSelector = (_, name) => ca.Issue(string.IsNullOrEmpty(name) ? "localhost" : name),
            }));
        });
        _app = builder.Build();
        _app.Run(services.HandleAsync);
        await _app.StartAsync(cancellationToken);
        var bound = _app.Urls.Select(u => new Uri(u)).ToList();
        _proxy = new HttpProxy(
            new IPEndPoint(IPAddress.Loopback, bound.Single(u => u.Scheme == "http").Port),
            new IPEndPoint(IPAddress.Loopback, bound.Single(u => u.Scheme == "https").Port));
        ProxyAddress = new Uri($"http://127.0.0.1:{_proxy.Start(port).Port}");
        Console.WriteLine($"web stand-ins: proxy {ProxyAddress}, CA bundle {CaBundleFile}");
    }

    /// <summary>
    /// A quiet web server that leaves Ctrl+C and SIGTERM to the hosts program.
    /// </summary>
    internal static WebApplicationBuilder CreateBuilder()
    {
        var builder = WebApplication.CreateSlimBuilder();
        builder.Logging.ClearProviders();
        builder.WebHost.UseKestrelHttpsConfiguration();
        builder.Services.AddSingleton<IHostLifetime, ProgramLifetime>();
        return builder;
    }

    private sealed class ProgramLifetime : IHostLifetime
    {
        public Task WaitForStartAsync(CancellationToken cancellationToken) => Task.CompletedTask;

        public Task StopAsync(CancellationToken cancellationToken) => Task.CompletedTask;
    }

    public async ValueTask DisposeAsync()
    {
        if (_proxy is not null)
        {
            await _proxy.DisposeAsync();
        }
        if (_app is not null)
        {
            await _app.StopAsync();
            await _app.DisposeAsync();
        }
    }
}
