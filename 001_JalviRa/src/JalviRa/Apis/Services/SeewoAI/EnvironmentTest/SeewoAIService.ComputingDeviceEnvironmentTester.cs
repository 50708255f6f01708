/*
 * Checks whether a computing device's installed software and cameras meet the minimum versions
 * given in a requirements JSON object. ParserVersion must run first: it reads the "df15" or "df16"
 * array, and camera requirements through CameraVersionChecker when webcam checks are asked for,
 * into _computingDeviceRequiredVersion. Every later check reads that field and returns
 * ParseVersionRequirementsFailed while it is missing. Current versions come from ISeewoAIService
 * as tag/version pairs and are passed into the check methods. Each check finds the required
 * version by software key, maps the key to its hardware tag, and compares numeric version segments
 * from left to right.
 */
using Sytazo.AppHosting.Extensions.DependencyInjection;
using DotNetCampus.Logging;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Extensions = Newtonsoft.Json.Linq.Extensions;

namespace JalviRa.Apis.Services.SeewoAI.EnvironmentTest;

/// <summary>
/// 计算单元环境检查器
/// </summary>
internal class ComputingDeviceEnvironmentTester
{
    /// <summary>
    /// Requirements JSON from the constructor. Requirement parsing reads it, and each
    /// CameraVersionChecker created here receives it.
    /// </summary>
    private JObject eqs;

    /// <summary>
    /// Software keys used both as requirement names and as keys of ComputingDeviceSoftwareKeys;
    /// only EdgeBoxFirmware maps to a different tag ("edgebox-firmware").
    /// </summary>
    public const string EdgeBoxFirmware = "firmware";
    public const string EdulyseMedia = "edulyse-media";
    public const string Model = "model";
    public const string IotClient = "iot-client";
    public const string Monitor = "monitor";
    public const string ControlEdgeServer = "control-edge-server";

    /// <summary>
    /// Null until ParserVersion runs, and replaced on every ParserVersion call, so the checks
    /// always use the most recent device type and webcam flag.
    /// </summary>
    private ComputingDeviceRequiredVersion? _computingDeviceRequiredVersion;

    public ComputingDeviceEnvironmentTester(JObject requirementJsons)
    {
        eqs = requirementJsons;
    }

    /// <summary>
    /// 解析版本要求数据
    /// </summary>
    /// <param name="deviceType"></param>
    /// <param name="isCheckWebcam"></param>
    /// <returns></returns>
    public EnvironmentTestResult ParserVersion(AIDeviceType deviceType, bool isCheckWebcam)
    {
        _computingDeviceRequiredVersion = GetComputingDeviceSoftwareRequirements(deviceType, isCheckWebcam);
        // Passing isCheckWebcam again matters: with false, missing camera requirements are not
        // treated as a parse failure.
        var result = CheckVersionParser(_computingDeviceRequiredVersion!, isCheckWebcam);

        // A failure is passed through unchanged so its code and detail number reach the caller;
        // success returns a fresh Success result.
        if (result.Code != EnvironmentTestResultCode.Success)
        {
            return result;
        }

        return EnvironmentTestResultCode.Success;
    }

    public async Task<IReadOnlyList<CurrentVersionInfo>?> GetComputingDeviceSoftwareVersions()
    {
        // 获取所有的中控产品
        var softwareVersions = await Container.Current.EnsureGet<ISeewoAIService>().GetComputingDeviceCurrentSoftwareVersions();
        // Returns null when the service gives null or copying throws, not an empty list.
        if (softwareVersions is not null)
        {
            try
            {
                var result = new List<CurrentVersionInfo>();
                foreach (var item in softwareVersions)
                {
                    // Tag becomes Name, so these names are hardware tags such as
                    // "edgebox-firmware", not the keys that requirements use.
                    result.Add(new CurrentVersionInfo() { Name = item.Tag, Version = item.Version });
                }

                return result;
            }
            catch (Exception e)
            {
                Log.Error($"[EnvironmentTester] {nameof(GetComputingDeviceSoftwareVersions)} error", e);
            }
        }

        return null;
    }

    /// <summary>
    /// 检查扶阳一体机当前软件版本是否满足最低版本要求。
    /// </summary>
    /// <returns>计算单元环境测试结果</returns>
    /// <param name="names"></param>
    /// <param name="currentVersionInfos"></param>
    public EnvironmentTestResult CheckDFSoftwareMinimumVersionMet(IReadOnlyList<string> names, IReadOnlyList<CurrentVersionInfo> currentVersionInfos)
    {
        var requiredVersionCheckerResult = _computingDeviceRequiredVersion?.DFRequiredVersionCheckerResult;
        if (requiredVersionCheckerResult is null)
        {
            Log.Error($"[EnvironmentTester] DFRequiredVersionCheckerResult is null");
            return EnvironmentTestResultCode.ParseVersionRequirementsFailed;
        }

        // Stops at the first software that fails and reports its code with a message naming that
        // key. An empty names list yields Success.
        foreach (var key in names)
        {
            // 判断每个软件是否满足最低版本
            var result = CheckMinimumVersionMet(key, requiredVersionCheckerResult.RequiredVersions, currentVersionInfos);
            if (result != EnvironmentTestResultCode.Success)
            {
                Log.Error($"[EnvironmentTester] {key} version check failed");
                return new EnvironmentTestResult(result, 0, [key + "检测未通过"]);
            }
        }

        return EnvironmentTestResultCode.Success;
    }

    public Task<EnvironmentTestResult> CheckStudentCameraEnvironmentTestResultAsync(IReadOnlyList<CurrentVersionInfo> currentVersionInfos, SeewoHighGenerationModelChecker iwbHighGenerationModelChecker,
        AIDeviceType deviceType)
    {
        // Camera requirements exist only if ParserVersion was last called with isCheckWebcam set
        // to true.
        var webcamMinimumVersions = _computingDeviceRequiredVersion?.WebcamRequiredVersionCheckerResult?.RequiredVersions;
        if (webcamMinimumVersions is null)
        {
            Log.Error($"[EnvironmentTester] WebcamRequiredVersionCheckerResult is null");
            return Task.FromResult(new EnvironmentTestResult(EnvironmentTestResultCode.ParseVersionRequirementsFailed, 0, null));
        }

        // Both student camera models are always checked. CameraVersionChecker then decides, per
        // device type, how the two codes combine into one result.
        var results = new List<EnvironmentTestResultCode>
        {
            CheckMinimumVersionMet("sc12s", webcamMinimumVersions, currentVersionInfos),
            CheckMinimumVersionMet("sc16s", webcamMinimumVersions, currentVersionInfos),
        };

        var checker = new CameraVersionChecker(iwbHighGenerationModelChecker, eqs);
        return checker.CheckStudentCameraEnvironmentTestResultAsync(deviceType, results);
    }

    public EnvironmentTestResult CheckTeacherCameraEnvironmentTestResult(IReadOnlyList<CurrentVersionInfo> currentVersionInfos, SeewoHighGenerationModelChecker iwbHighGenerationModelChecker,
        AIDeviceType deviceType)
    {
        var webcamMinimumVersions = _computingDeviceRequiredVersion?.WebcamRequiredVersionCheckerResult?.RequiredVersions;
        if (webcamMinimumVersions is null)
        {
            Log.Error($"[EnvironmentTester] WebcamRequiredVersionCheckerResult is null");
            return EnvironmentTestResultCode.ParseVersionRequirementsFailed;
        }

        // 老师摄像机版本检测
        var results = new List<EnvironmentTestResultCode>
        {
            CheckMinimumVersionMet("tc15", webcamMinimumVersions, currentVersionInfos),
            CheckMinimumVersionMet("tc16", webcamMinimumVersions, currentVersionInfos),
        };

        var checker = new CameraVersionChecker(iwbHighGenerationModelChecker, eqs);
        return checker.CheckTeacherCameraEnvironmentTestResult(deviceType, results);
    }

    private ComputingDeviceRequiredVersion GetComputingDeviceSoftwareRequirements(AIDeviceType deviceType, bool isCheckWebcam)
    {
        var result = new ComputingDeviceRequiredVersion();

        JArray? computingDeviceSoftwareVersions = null;
        // Any device type other than DF15 or DF16 leaves the array null and falls into the failure
        // below.
        if (deviceType is AIDeviceType.DF15)
        {
            computingDeviceSoftwareVersions = eqs["df15"] as JArray;
        }
        else if (deviceType is AIDeviceType.DF16)
        {
            computingDeviceSoftwareVersions = eqs["df16"] as JArray;
        }

        if (computingDeviceSoftwareVersions == null)
        {
            Log.Error($"[EnvironmentTester] Not found computing device software versions. DeviceType: {deviceType}");
            // The second argument tells the failure sites apart: 1 for a missing array, 2 for a
            // malformed entry.
            result.DFRequiredVersionCheckerResult = new RequiredVersionCheckerResult(EnvironmentTestResultCode.ParseVersionRequirementsFailed, 1);
            return result;
        }

        var requiredVersionInfos = new List<RequiredVersionInfo>();

        try
        {
            foreach (var computingDeviceSoftwareVersion in computingDeviceSoftwareVersions)
            {
                // Each entry needs "name" and "latestVersion"; latestVersion is stored as the
                // minimum version that the checks require.
                var name = Extensions.Value<string>(computingDeviceSoftwareVersion["name"]!);
                var version = Extensions.Value<string>(computingDeviceSoftwareVersion["latestVersion"]!);
                if (name == null)
                {
                    // One entry missing either field throws here, which discards the whole list in
                    // the catch below.
                    throw new Exception("Name not found");
                }

                if (version == null)
                {
                    throw new Exception("Version not found");
                }

                requiredVersionInfos.Add(new RequiredVersionInfo() { Name = name, MinimumVersion = version });
            }

            result.DFRequiredVersionCheckerResult = new RequiredVersionCheckerResult(requiredVersionInfos);
        }
        catch (Exception ex)
        {
            Log.Error($"[EnvironmentTester] GetComputingDeviceSoftwareRequirements parse error. Data: {computingDeviceSoftwareVersions}", ex);
            result.DFRequiredVersionCheckerResult = new RequiredVersionCheckerResult(EnvironmentTestResultCode.ParseVersionRequirementsFailed, 2);
            // Returning early skips webcam parsing, so WebcamRequiredVersionCheckerResult stays
            // null. CheckVersionParser still reports the DF failure first because it checks DF
            // before webcam.
            return result;
        }

        if (isCheckWebcam)
        {
            // Webcam requirements are parsed only after the DF array parsed successfully.
            var webcamResult = CameraVersionChecker.GetWebcamVersionRequirements(eqs);
            result.WebcamRequiredVersionCheckerResult = webcamResult;
        }

        return result;
    }

    private EnvironmentTestResult CheckVersionParser(ComputingDeviceRequiredVersion requiredVersion, bool isCheckWebcam)
    {
        var dfRequiredResult = requiredVersion.DFRequiredVersionCheckerResult;
        if (dfRequiredResult is null)
        {
            Log.Error($"[EnvironmentTester] DFRequiredVersionCheckerResult is null");
            return EnvironmentTestResultCode.ParseVersionRequirementsFailed;
        }

        // Takes the stored failure result as it is, keeping its detail number (1 or 2) for the
        // caller.
        if (dfRequiredResult.Result.Code is not EnvironmentTestResultCode.Success)
        {
            Log.Error($"[EnvironmentTester] DFRequiredVersionCheckerResult.Result.Code is not Success ({dfRequiredResult.Result.Code})");
            return dfRequiredResult.Result;
        }

        if (isCheckWebcam)
        {
            var webcamRequiredResult = requiredVersion.WebcamRequiredVersionCheckerResult;
            if (webcamRequiredResult is null)
            {
                Log.Error($"[EnvironmentTester] WebcamRequiredVersionCheckerResult is null");
                return EnvironmentTestResultCode.ParseVersionRequirementsFailed;
            }

            if (webcamRequiredResult.Result.Code is not EnvironmentTestResultCode.Success)
            {
                Log.Error($"[EnvironmentTester] WebcamRequiredVersionCheckerResult.Result.Code is not Success ({webcamRequiredResult.Result.Code})");
                return webcamRequiredResult.Result;
            }
        }

        return EnvironmentTestResultCode.Success;
    }

    /// <summary>
    /// 计算单元的各软件标签。
    /// </summary>
    /// <remarks>
    /// 这些标签从从扶阳一体机机的硬件信息获取接口（即 `/hardware/info`）得到。
    /// </remarks>
    private static readonly Dictionary<string, string> ComputingDeviceSoftwareKeys = new()
    {
        { EdgeBoxFirmware, "edgebox-firmware" },
        { EdulyseMedia, "edulyse-media" },
        { Model, "model" },
        { IotClient, "iot-client" },
        { Monitor, "monitor" },
        { ControlEdgeServer, "control-edge-server" },
        { "tc15", "tc15-camera" },
        { "tc16", "tc16-camera" },
        { "sc12s", "sc12s-camera" },
        { "sc16s", "sc16s-camera" },
    };

    /// <summary>
    /// 检查提供的版本号是否满足最低版本要求。
    /// </summary>
    /// <param name="key">软件标签。</param>
    /// <param name="requiredVersionInfos"></param>
    /// <param name="currentVersions">环境点检结果列表。</param>
    /// <returns>计算单元环境检测结果。</returns>
    private EnvironmentTestResultCode CheckMinimumVersionMet(string key, IReadOnlyList<RequiredVersionInfo> requiredVersionInfos, IReadOnlyList<CurrentVersionInfo> currentVersions)
    {
        // For duplicate names the first entry wins. A key with no entry counts as a requirement
        // parse failure, not as a too-low version.
        var requireVersion = requiredVersionInfos.FirstOrDefault(v => v.Name == key)?.MinimumVersion;
        if (requireVersion is not null)
        {
            return CheckMinimumVersionMet(key, requireVersion, currentVersions);
        }

        Log.Error($"[EnvironmentTester] CheckComputingDeviceSoftwareVersion {key} version not found.");
        return EnvironmentTestResultCode.ParseVersionRequirementsFailed;
    }

    /// <summary>
    /// 检查提供的版本号是否满足最低版本要求。
    /// </summary>
    /// <param name="key">软件标签。</param>
    /// <param name="requireVersion">要求的最低版本号。</param>
    /// <param name="currentVersions">环境点检结果列表。</param>
    /// <returns>计算单元环境检测结果。</returns>
    private EnvironmentTestResultCode CheckMinimumVersionMet(string key, string requireVersion, IReadOnlyList<CurrentVersionInfo> currentVersions)
    {
        try
        {
            // Compares against the tag mapped from the key. A key missing from
            // ComputingDeviceSoftwareKeys throws KeyNotFoundException, which the catch reports as
            // GetComputingDeviceSoftwareVersionFailed.
            var curVer = currentVersions.FirstOrDefault(v => v.Name == ComputingDeviceSoftwareKeys[key])?.Version;
            if (curVer is null)
            {
                return EnvironmentTestResultCode.GetComputingDeviceSoftwareVersionFailed;
            }

            Log.Info($"[EnvironmentTester] CheckComputingDeviceSoftwareVersion {key} Current version: {curVer}. Require version: {requireVersion}.");

            // Only an uppercase "V" prefix is removed, and only one character; "v1.2" would fail
            // parsing.
            if (curVer.StartsWith("V"))
            {
                curVer = curVer[1..];
            }

            if (requireVersion.StartsWith("V"))
            {
                requireVersion = requireVersion[1..];
            }

            // Dots, dashes and underscores all split segments, so "V1.2-10" becomes [1, 2, 10]. A
            // non-numeric segment makes long.Parse throw, which the catch turns into
            // GetComputingDeviceSoftwareVersionFailed.
            var requiredSegments = requireVersion.Split(['-', '.', '_']).Select(long.Parse).ToArray();
            var currentSegments = curVer.Split(['-', '.', '_']).Select(long.Parse).ToArray();
            // Versions with different segment counts are not compared at all, so "1.2" against
            // "1.2.0" is a parse failure.
            if (currentSegments.Length != requiredSegments.Length || currentSegments.Length == 0)
            {
                return EnvironmentTestResultCode.ParseVersionRequirementsFailed;
            }

            // The first differing segment decides. Current 1.3.0 against required 1.2.9: segment 0
            // ties, and 3 > 2 returns Success. Current 1.2.5 against 1.10.0: 2 < 10 reports too
            // low. All segments equal falls through to Success.
            for (int i = 0; i < currentSegments.Length; i++)
            {
                if (currentSegments[i] < requiredSegments[i])
                {
                    // Camera keys get camera-specific codes instead of the generic too-low code.
                    if (CameraVersionChecker.IsWebcam(key))
                    {
                        // curVer has already lost its "V", so "V0.0.0" also counts as not
                        // installed. This exact string match comes after a successful parse, so
                        // "0.0.0" only reaches here when the required version has three segments
                        // and is above zero.
                        if (curVer == "0.0.0")
                        {
                            return EnvironmentTestResultCode.WebcamHardwareIsNotInstalled;
                        }
                        else
                        {
                            return EnvironmentTestResultCode.WebcamHardwareIsNotUpgraded;
                        }
                    }

                    return EnvironmentTestResultCode.ComputingDeviceSoftwareVersionTooLow;
                }

                if (currentSegments[i] > requiredSegments[i])
                {
                    return EnvironmentTestResultCode.Success;
                }
            }

            return EnvironmentTestResultCode.Success;
        }
        catch (Exception ex)
        {
            // Any exception from lookup or parsing is reported as a failure to get the version,
            // not as a parse failure of the requirements.
            Log.Error($"[EnvironmentTester] Check failed.", ex);
            return EnvironmentTestResultCode.GetComputingDeviceSoftwareVersionFailed;
        }
    }
}
