// Stand-in, not a real certificate authority: the CA that the stand-in hosts make at start, and the certificates it
// signs for each host name they answer for. Clients trust it through SSL_CERT_FILE (the bundle written by WriteFiles).
using System.Collections.Concurrent;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace JalviRa.Hosts.Web;

/// <summary>
/// One CA per process, shared by the web stand-ins and the service assistant.
/// </summary>
public sealed class CertificateAuthority
{
    /// <summary>
    /// The environment variable that names the bundle file (system CAs plus this CA) to write.
    /// </summary>
    public const string BundleFileVariable = "STANDIN_CA_BUNDLE";

    private static readonly Lazy<CertificateAuthority> SharedInstance = new(() => new CertificateAuthority());

    private readonly ConcurrentDictionary<string, X509Certificate2> _issued = new(StringComparer.OrdinalIgnoreCase);

    private CertificateAuthority()
    {
        using var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        var request = new CertificateRequest("CN=JalviRa stand-in CA", key, HashAlgorithmName.SHA256);
        request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
        request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyCertSign | X509KeyUsageFlags.CrlSign, true));
        request.CertificateExtensions.Add(new X509SubjectKeyIdentifierExtension(request.PublicKey, false));
        Certificate = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
    }

    public static CertificateAuthority Shared => SharedInstance.Value;

    public X509Certificate2 Certificate { get; }

    /// <summary>
    /// A server certificate for <paramref name="name"/> (a host name or an IP address), made once.
    /// </summary>
    public X509Certificate2 Issue(string name) => _issued.GetOrAdd(name, n =>
    {
        using var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        var request = new CertificateRequest($"CN={n}", key, HashAlgorithmName.SHA256);
        var names = new SubjectAlternativeNameBuilder();
        if (IPAddress.TryParse(n, out var address))
        {
            names.AddIpAddress(address);
        }
        else
        {
            names.AddDnsName(n);
        }
        request.CertificateExtensions.Add(names.Build());
        request.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, false));
        request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension([new Oid("1.3.6.1.5.5.7.3.1")], false));
        var serial = RandomNumberGenerator.GetBytes(16);
        serial[0] &= 0x7f;
        using var issued = request.Create(Certificate, DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddMonths(6), serial);
        return issued.CopyWithPrivateKey(key);
    });

    /// <summary>
    /// Writes the CA to <c>standin-ca.pem</c> beside <paramref name="bundleFile"/>, and the bundle (the system CAs, then
    /// this CA) to <paramref name="bundleFile"/>; null means $STANDIN_CA_BUNDLE, else
    /// <c>{temp}/jalvira-standin/ca-bundle.pem</c>. Returns (CA file, bundle file).
    /// </summary>
    public (string CaFile, string BundleFile) WriteFiles(string? bundleFile = null)
    {
        bundleFile = Path.GetFullPath(bundleFile ?? Environment.GetEnvironmentVariable(BundleFileVariable)
            ?? Path.Combine(Path.GetTempPath(), "jalvira-standin", "ca-bundle.pem"));
        var caFile = Path.Combine(Path.GetDirectoryName(bundleFile)!, "standin-ca.pem");
        Directory.CreateDirectory(Path.GetDirectoryName(bundleFile)!);
        var pem = Certificate.ExportCertificatePem() + "\n";
        File.WriteAllText(caFile, pem);
        var system = new[] { "/etc/ssl/certs/ca-certificates.crt", "/etc/pki/tls/certs/ca-bundle.crt", "/etc/ssl/cert.pem" }
            .FirstOrDefault(f => File.Exists(f) && Path.GetFullPath(f) != bundleFile);
        File.WriteAllText(bundleFile, (system is null ? "" : File.ReadAllText(system).TrimEnd() + "\n") + pem);
        return (caFile, bundleFile);
    }
}
