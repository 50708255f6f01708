using System.Collections.Generic;

namespace JalviRa.Apis.Services.SeewoAI.EnvironmentTest;

/// <summary>
/// A version installed on the computing device, by its software tag.
/// </summary>
public class CurrentVersionInfo
{
    public string Name { get; init; } = "";

    public string? Version { get; init; }
}

/// <summary>
/// The lowest version of a software that the published requirements allow.
/// </summary>
public class RequiredVersionInfo
{
    public string Name { get; init; } = "";

    /// <summary>
    /// Null when the requirements name none.
    /// </summary>
    public string? MinimumVersion { get; set; }
}

/// <summary>
/// The version requirements read from the published rules, or why they could not be read.
/// </summary>
public class RequiredVersionCheckerResult
{
    public RequiredVersionCheckerResult(IReadOnlyList<RequiredVersionInfo> requiredVersions)
    {
        Result = EnvironmentTestResultCode.Success;
        RequiredVersions = requiredVersions;
    }

    public RequiredVersionCheckerResult(EnvironmentTestResultCode code, byte subErrorCode)
    {
        Result = new EnvironmentTestResult(code, subErrorCode);
    }

    public EnvironmentTestResult Result { get; }

    public IReadOnlyList<RequiredVersionInfo>? RequiredVersions { get; }
}

/// <summary>
/// The requirements of the computing device's software and, when the webcams are checked, of its webcams.
/// </summary>
public class ComputingDeviceRequiredVersion
{
    public RequiredVersionCheckerResult? DFRequiredVersionCheckerResult { get; set; }

    public RequiredVersionCheckerResult? WebcamRequiredVersionCheckerResult { get; set; }
}
