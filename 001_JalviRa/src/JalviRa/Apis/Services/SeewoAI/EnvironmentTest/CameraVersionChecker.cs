/*
 * Decides pass or fail for the student and teacher camera checks by reducing result codes from
 * earlier per-webcam checks and, where needed, checking the interactive whiteboard (IWB) camera's
 * firmware. The student check branches on device type: DF15 goes straight to the IWB camera check,
 * while DF16 reads the webcam codes first and uses the IWB check only when every code is
 * WebcamVersionEmpty and the injected checker reports a camera model. The IWB check reads camera
 * info and gets a "CameraModule" requirement through the injected checker from the shared
 * requirements object. It then compares dash-separated numeric versions. A static helper reads
 * each webcam's minimum "VideoBoard-ISP" version from the same requirements format.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using DotNetCampus.Logging;
using JalviRa.Utils;
using Newtonsoft.Json.Linq;

namespace JalviRa.Apis.Services.SeewoAI.EnvironmentTest;

internal class CameraVersionChecker
{
    private const string LogTag = "[EnvironmentTester] [CameraVersionChecker]";
    public const string TC15Key = "tc15";
    public const string TC16Key = "tc16";
    public const string SC12SKey = "sc12s";
    public const string SC16SKey = "sc16s";
    public const string IotTC15Name = "tc15-camera";
    public const string IotTC16Name = "tc16-camera";
    public const string IotSC12SName = "sc12s-camera";
    public const string IotSC16SName = "sc16s-camera";
    /// <summary>
    /// Used to ask whether a camera model is present and to pick IWB firmware requirements, based
    /// on the camera's IsSX flag.
    /// </summary>
    private readonly SeewoHighGenerationModelChecker _iwbChecker;
    /// <summary>
    /// Version requirements, handed to the injected checker unchanged when the IWB firmware
    /// requirements are picked.
    /// </summary>
    private readonly JObject _requirements;

    public CameraVersionChecker(SeewoHighGenerationModelChecker iwbChecker, JObject requirements)
    {
        _iwbChecker = iwbChecker;
        _requirements = requirements;
    }

    /// <summary>
    /// Case-sensitive match against the four short keys only; the "-camera" IoT names return false.
    /// </summary>
    public static bool IsWebcam(string key)
    {
        return key is TC15Key or TC16Key or SC12SKey or SC16SKey;
    }

    /// <summary>
    /// 检查学生摄像头环境
    /// </summary>
    public Task<EnvironmentTestResult> CheckStudentCameraEnvironmentTestResultAsync(AIDeviceType? deviceType,
        List<EnvironmentTestResultCode> scWebcamResultCodes)
    {
        Log.Info(
            $"{LogTag} Checking student camera. DeviceType: {deviceType}. ScWebcamResultCodes: {string.Join(", ", scWebcamResultCodes)}");
        // A null device type, or any type other than DF15 or DF16, falls through to the
        // GetComputingDeviceTypeFailed result below.
        switch (deviceType)
        {
            case AIDeviceType.DF15:
                return CheckDF15StudentCameraEnvironmentTestResultAsync(scWebcamResultCodes);
            case AIDeviceType.DF16:
                return CheckDF16StudentCameraEnvironmentTestResultAsync(scWebcamResultCodes);
        }

        Log.Error($"{LogTag} Get computing device type failed. DeviceType: {deviceType}");
        return Task.FromResult(new EnvironmentTestResult(EnvironmentTestResultCode.GetComputingDeviceTypeFailed));
    }

    /// <summary>
    /// 检查DF15设备的学生摄像头环境
    /// </summary>
    private Task<EnvironmentTestResult> CheckDF15StudentCameraEnvironmentTestResultAsync(
        List<EnvironmentTestResultCode> scWebcamResultCodes)
    {
        // The webcam result codes are ignored for DF15; only the IWB camera decides the outcome.
        return CheckPcStudentCameraEnvironmentTestResultAsync();
    }

    /// <summary>
    /// 检查DF16设备的学生摄像头环境
    /// </summary>
    private async Task<EnvironmentTestResult> CheckDF16StudentCameraEnvironmentTestResultAsync(
        List<EnvironmentTestResultCode> scWebcamCheckResultCodes)
    {
        // Codes are checked in priority order: any Success wins, then any WebcamVersionTooLow,
        // then all-empty; so one good webcam is enough even if others failed.
        if (scWebcamCheckResultCodes.Any(x => x == EnvironmentTestResultCode.Success))
        {
            return new EnvironmentTestResult(EnvironmentTestResultCode.Success);
        }

        if (scWebcamCheckResultCodes.Any(x => x == EnvironmentTestResultCode.WebcamVersionTooLow))
        {
            Log.Error(
                $"{LogTag} DF16 Student camera webcam version too low. ResultCodes: {string.Join(", ", scWebcamCheckResultCodes)}");
            return new EnvironmentTestResult(EnvironmentTestResultCode.WebcamVersionTooLow, 1);
        }

        // All() is true for an empty list, so an empty code list also lands here and never reaches
        // the FirstOrDefault below.
        if (scWebcamCheckResultCodes.All(x => x == EnvironmentTestResultCode.WebcamVersionEmpty))
        {
            // When every webcam reported an empty version but a camera model is present, the IWB
            // camera check decides the result instead.
            if (_iwbChecker.HasCameraModel())
            {
                return await CheckPcStudentCameraEnvironmentTestResultAsync();
            }

            Log.Error(
                $"{LogTag} DF16 Student camera webcam version empty. ResultCodes: {string.Join(", ", scWebcamCheckResultCodes)}");
            return new EnvironmentTestResult(EnvironmentTestResultCode.WebcamVersionEmpty, 1);
        }

        // Reached only with a mix of codes that has no Success or TooLow and is not all empty; the
        // first code in the list becomes the result.
        var firstResult = scWebcamCheckResultCodes.FirstOrDefault();
        Log.Error(
            $"{LogTag} DF16 student camera check failed. No suitable webcam found. ResultCodes: {string.Join(", ", scWebcamCheckResultCodes)}. Returning: {firstResult}");
        return firstResult;
    }

    /// <summary>
    /// 检查PC设备的学生摄像头环境
    /// </summary>
    private async Task<EnvironmentTestResult> CheckPcStudentCameraEnvironmentTestResultAsync()
    {
        // A null result means the camera info could not be read; that is handled after this block,
        // based on CPU architecture.
        var iwbCameraInfo = await IWBInfoHelper.GetCameraInfo();
        if (iwbCameraInfo != null)
        {
            var iwbFirmwareRequirements = _iwbChecker.GetIWBCameraFirmwareRequirements(_requirements, iwbCameraInfo.IsSX);
            if (iwbFirmwareRequirements == null)
            {
                Log.Error(
                    $"{LogTag} Get IWB camera firmware requirements failed. IsSX: {iwbCameraInfo.IsSX}");
                return EnvironmentTestResultCode.ParseVersionRequirementsFailed;
            }

            var iwbCameraVersionCheckResult = CheckIWBCameraVersion(iwbFirmwareRequirements, iwbCameraInfo);
            return iwbCameraVersionCheckResult != EnvironmentTestResultCode.Success
                ? iwbCameraVersionCheckResult
                : EnvironmentTestResultCode.Success;
        }

        // Without IWB camera info, only Arm64 machines pass; any other architecture reports
        // GetIwbCameraInfoFailed.
        if (RuntimeInformation.OSArchitecture != Architecture.Arm64)
        {
            Log.Error(
                $"{LogTag} Get IWB camera info failed. OSArchitecture: {RuntimeInformation.OSArchitecture}");
            return new EnvironmentTestResult(EnvironmentTestResultCode.GetIwbCameraInfoFailed, msg: "无法通过UPS获取摄像头版本");
        }

        return EnvironmentTestResultCode.Success;
    }

    /// <summary>
    /// 检查PC设备的学生摄像头版本
    /// </summary>
    private EnvironmentTestResultCode CheckIWBCameraVersion(Dictionary<string, string> iwbFirmwareRequirements,
        IWBInfoHelper.CameraInfo cameraInfo)
    {
        // Only the "CameraModule" entry is used; if it is absent, the result is
        // ParseVersionRequirementsFailed.
        if (iwbFirmwareRequirements.TryGetValue("CameraModule", out var version))
        {
            try
            {
                var currentVersion = cameraInfo.Version;
                Log.Info(
                    $"{LogTag} CheckIWBCameraVersion Current version: {currentVersion}. Require version: {version}.");
                // A leading "V" is stripped from both versions so "V1-2-10" and "1-2-10" compare
                // as equal.
                if (version.StartsWith("V"))
                {
                    version = version[1..];
                }

                if (currentVersion.StartsWith("V"))
                {
                    currentVersion = currentVersion[1..];
                }

                // Every dash-separated part must parse as a long; text such as "1.2" throws, which
                // the catch below turns into ParseVersionRequirementsFailed.
                var splitOldVersion = version.Split('-').Select(long.Parse).ToArray();
                var splitNewVersion = currentVersion.Split('-').Select(long.Parse).ToArray();
                // The versions are compared only when both have the same number of parts; "1-2"
                // against "1-2-0" is treated as a format error, not as equal.
                if (splitNewVersion.Length == splitOldVersion.Length && splitNewVersion.Length != 0)
                {
                    // The comparison runs left to right and the first part that differs decides.
                    // With requirement "1-2-10", current "1-3-0" passes at the second part,
                    // "1-2-9" fails at the third, and "1-2-10" runs through every part and passes.
                    for (var i = 0; i < splitNewVersion.Length; i++)
                    {
                        if (splitNewVersion[i] < splitOldVersion[i])
                        {
                            Log.Error(
                                $"{LogTag} IWB camera version too low. Current version: {cameraInfo.Version}. Require version: {version}");
                            return EnvironmentTestResultCode.IWBCameraVersionTooLow;
                        }

                        if (splitNewVersion[i] > splitOldVersion[i])
                        {
                            return EnvironmentTestResultCode.Success;
                        }
                    }

                    return EnvironmentTestResultCode.Success;
                }

                Log.Error(
                    $"{LogTag} Check CameraModule version format error. Version: {version}. Current version: {cameraInfo.Version}");
                return EnvironmentTestResultCode.ParseVersionRequirementsFailed;
            }
            catch (Exception e)
            {
                Log.Error(
                    $"{LogTag} Check CameraModule version error. Version: {version}. Current version: {cameraInfo.Version}",
                    e);
                return EnvironmentTestResultCode.ParseVersionRequirementsFailed;
            }
        }

        Log.Error($"{LogTag} Not found CameraModule version requirement.");
        return EnvironmentTestResultCode.ParseVersionRequirementsFailed;
    }

    /// <summary>
    /// 检查教师摄像头环境
    /// </summary>
    public EnvironmentTestResult CheckTeacherCameraEnvironmentTestResult(AIDeviceType? deviceType,
        IReadOnlyList<EnvironmentTestResultCode> tcWebcamResultCodes)
    {
        // The same priority order as the DF16 student check, except that any WebcamVersionEmpty
        // fails here, with no IWB fallback.
        Log.Info(
            $"{LogTag} Checking teacher camera. DeviceType: {deviceType}. TcWebcamResultCodes: {string.Join(", ", tcWebcamResultCodes)}");
        if (tcWebcamResultCodes.Any(x => x == EnvironmentTestResultCode.Success))
        {
            return EnvironmentTestResultCode.Success;
        }

        if (tcWebcamResultCodes.Any(x => x == EnvironmentTestResultCode.WebcamVersionTooLow))
        {
            Log.Error(
                $"{LogTag} Teacher camera webcam version too low. DeviceType: {deviceType}. ResultCodes: {string.Join(", ", tcWebcamResultCodes)}");
            return new EnvironmentTestResult(EnvironmentTestResultCode.WebcamVersionTooLow, 2);
        }

        if (tcWebcamResultCodes.Any(x => x == EnvironmentTestResultCode.WebcamVersionEmpty))
        {
            Log.Error(
                $"{LogTag} Teacher camera webcam version empty. DeviceType: {deviceType}. ResultCodes: {string.Join(", ", tcWebcamResultCodes)}");
            return new EnvironmentTestResult(EnvironmentTestResultCode.WebcamVersionEmpty, 2);
        }

        Log.Error(
            $"{LogTag} Teacher camera check failed. DeviceType: {deviceType}. ResultCodes: {string.Join(", ", tcWebcamResultCodes)}");
        // With an empty code list, none of the checks above match and this returns the enum's
        // default value.
        return tcWebcamResultCodes.FirstOrDefault();
    }

    /// <summary>
    /// 获取摄像头最低版本要求
    /// </summary>
    /// <returns>各个摄像头的版本要求</returns>
    public static RequiredVersionCheckerResult GetWebcamVersionRequirements(JObject requirements)
    {
        // Requirements are looked up in this fixed order, which is also the order of the returned
        // list.
        List<string> webcamNames =
        [
            TC15Key, TC16Key, SC12SKey, SC16SKey
        ];
        var errWebcamNames = new List<string>();
        var versions = new List<RequiredVersionInfo>();

        foreach (var model in webcamNames)
        {
            var version = GetWebcamVersionRequirement(requirements, model);
            versions.Add(version);
            // A missing or blank minimum version for any one webcam fails the whole lookup, after
            // all four have been tried so the log names every failing key.
            if (string.IsNullOrWhiteSpace(version.MinimumVersion))
            {
                errWebcamNames.Add(version.Name);
            }
        }

        if (errWebcamNames.Count > 0)
        {
            Log.Error($"获取摄像头{string.Join(",", errWebcamNames)}所需最低版本信息失败");
            return new RequiredVersionCheckerResult(EnvironmentTestResultCode.ParseVersionRequirementsFailed,
                (byte)3);
        }

        return new RequiredVersionCheckerResult(versions);
    }

    private static RequiredVersionInfo GetWebcamVersionRequirement(JObject requirements, string webcamName)
    {
        var res = new RequiredVersionInfo() { Name = webcamName };
        string? requirement = null;
        try
        {
            // The key must map to a JSON array; a missing key or any other token type leaves the
            // requirement null.
            if (requirements[webcamName] is JArray iotVersions)
            {
                foreach (var iotVersion in iotVersions)
                {
                    var apiName = iotVersion["name"]?.Value<string>();
                    // The first array entry whose "name" is "VideoBoard-ISP" wins; later entries
                    // are not read.
                    if (apiName is "VideoBoard-ISP")
                    {
                        // An entry with a matching name but no "latestVersion" throws here, and
                        // the catch below leaves the requirement null.
                        var apiVersion = iotVersion["latestVersion"]?.Value<string>() ??
                                         throw new Exception("Version not found");
                        requirement = apiVersion;
                        break;
                    }
                }
            }
        }
        catch (Exception e)
        {
            Log.Error($"{LogTag} [WebcamChecker] Parse {webcamName} version error.", e);
        }

        // The name is always set, and MinimumVersion stays null when parsing failed, which the
        // caller treats as a failed lookup.
        res.MinimumVersion = requirement;
        return res;
    }
}
