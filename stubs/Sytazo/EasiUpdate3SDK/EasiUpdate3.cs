// Replacement of Sytazo.EasiUpdate3SDK: the Windows OTA SDK. Its update service is a Windows service of the device that
// is not here, so every call answers that the service is not reachable.
namespace Sytazo.EasiUpdate3SDK;

/// <summary>
/// The update client of one application (name, current version, OTA app key).
/// </summary>
public class EasiUpdate3
{
    private readonly string _appName;
    private readonly string _version;

    public EasiUpdate3(string appName, string version, string appKey)
    {
        _appName = appName;
        _version = version;
    }

    public Task<EasiUpdate3Result<UpdateData>> GetUpdateInfoAsync() =>
        Task.FromResult(new EasiUpdate3Result<UpdateData>(NotReachable()));

    public Task<EasiUpdate3Result> DownloadLatestVersionAsync(bool isSilent) =>
        Task.FromResult(NotReachable());

    public Task<EasiUpdate3Result> RequestInstallAsync(Context.InstallInfo installInfo) =>
        Task.FromResult(NotReachable());

    private EasiUpdate3Result NotReachable() =>
        new(false, EasiUpdate3Result.ServiceNotReachable,
            $"The update service is not reachable; {_appName} {_version} is not checked for updates.");
}

/// <summary>
/// The answer of an SDK call.
/// </summary>
public class EasiUpdate3Result
{
    /// <summary>
    /// <see cref="Code"/> when the update service cannot be reached.
    /// </summary>
    public const int ServiceNotReachable = -1;

    public EasiUpdate3Result(bool success, int code, string message)
    {
        Success = success;
        Code = code;
        Message = message;
    }

    public bool Success { get; }

    public int Code { get; }

    public string Message { get; }
}

/// <summary>
/// The answer of an SDK call with its data.
/// </summary>
public class EasiUpdate3Result<T> : EasiUpdate3Result where T : class
{
    public EasiUpdate3Result(EasiUpdate3Result result, T? data = null) : base(result.Success, result.Code, result.Message)
    {
        Data = data;
    }

    public T? Data { get; }
}

/// <summary>
/// The newest version the update service offers.
/// </summary>
public class UpdateData
{
    public string? DstVersionCode { get; set; }

    public bool HasFreeze { get; set; }

    public bool Delta { get; set; }

    public bool IsForceUpdate { get; set; }

    public string? QueryUrl { get; set; }

    public string? DownloadUrl { get; set; }

    public long FileSize { get; set; }

    public string? FileMD5 { get; set; }
}
