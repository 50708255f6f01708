using System.Collections.Generic;

namespace JalviRa.Apis.Services.SeewoAI.EnvironmentTest;

/// <summary>
/// The outcome of an environment test: its code, a sub-code telling which part failed (for the webcams,
/// <see cref="SubWebcamType"/>; for a failed test class, the service's error code) and the details shown to the user.
/// </summary>
public sealed class EnvironmentTestResult
{
    public EnvironmentTestResult(EnvironmentTestResultCode code, byte errorCode = 0,
        IReadOnlyList<string>? unfinishedItems = null, string? msg = null)
    {
        Code = code;
        SubErrorCode = errorCode;
        ErrorDetails = msg is null ? unfinishedItems : [.. unfinishedItems ?? [], msg];
    }

    public EnvironmentTestResultCode Code { get; }

    public byte SubErrorCode { get; }

    /// <summary>
    /// The error code as shown to the user: the code's number, and the sub-code after a dash when there is one.
    /// </summary>
    public string ErrorCodeText => SubErrorCode == 0 ? $"{(int)Code}" : $"{(int)Code}-{SubErrorCode}";

    /// <summary>
    /// What did not pass (for example the software that is too old), or null.
    /// </summary>
    public IReadOnlyList<string>? ErrorDetails { get; }

    public static implicit operator EnvironmentTestResult(EnvironmentTestResultCode code) => new(code);

    /// <summary>
    /// The sub-codes of the webcam results.
    /// </summary>
    public static class SubWebcamType
    {
        public const byte Student = 1;

        public const byte Teacher = 2;
    }
}

/// <summary>
/// The result codes of an environment test; 0 is success.
/// </summary>
public enum EnvironmentTestResultCode
{
    Success = 0,
    NoProblem = Success,
    Cancel = 1,
    UnknownItemKey = 2,
    OtherException = 3,
    NotBindingSchool = 10,
    CheckSchoolBindingFailed = 11,
    CheckPCNetworkBad = 20,
    GetComputingDeviceTypeFailed = 30,
    GetIwbInfoFailed = 40,
    GetIwbCameraInfoFailed = 41,
    IWBCameraVersionTooLow = 42,
    GetVersionRequirementsFailed = 50,
    ParseVersionRequirementsFailed = 51,
    GetPCSoftwareVersionFailed = 60,
    PCSoftwareVersionTooLow = 61,
    SoftwareVersionNotLatest = 62,
    HelperNotStart = 63,
    HelperStatusAbnormal = 64,
    GetComputingDeviceSoftwareVersionFailed = 70,
    ComputingDeviceSoftwareVersionTooLow = 71,
    WebcamVersionEmpty = 72,
    WebcamVersionTooLow = 73,
    WebcamHardwareIsNotInstalled = 74,
    WebcamHardwareIsNotUpgraded = 75,
    CheckComputingDeviceNetworkFailed = 80,
    ComputingDeviceNetworkBad = 81,
    ExceptionDuringTestClass = 90,
    CheckClassEffectiveFailed = 100,
    CheckClassEffectiveBad = 101,
    CheckClassEffectiveTimeout = 102,
}
