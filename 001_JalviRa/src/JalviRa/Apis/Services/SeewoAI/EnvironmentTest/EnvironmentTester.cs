/*
 * Runs the three environment checks behind classroom observation, AI teaching and AI evaluation,
 * each as a fixed sequence of steps that reports progress through stepCallback and returns the
 * first failing EnvironmentTestResult. Every check first downloads a JSON version-requirement
 * document with GetVersionRequirements. GetPcSoftwareRequirements then turns the entry for this OS
 * and CPU architecture into a name-to-Version map. CheckPcSoftwareVersions compares that map with
 * versions read from the registry on Windows or the app catalogue on Linux. The observation check
 * also queries the computing device through ISeewoAIService, runs and polls a test class, and
 * sends an unawaited report of the results.
 */
using Sytazo.AppHosting.Extensions.DependencyInjection;
using DotNetCampus.Logging;
using JalviRa.Apis.Services.DeviceInformation;
using JalviRa.Apis.Services.EasiObservation;
using JalviRa.Framework.Core;
using JalviRa.Utils;
using SeewoAiServiceClient;
using SeewoAiServiceClient.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.Versioning;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;

namespace JalviRa.Apis.Services.SeewoAI.EnvironmentTest;

/// <summary>
/// Holds no per-check state besides its read-only key tables, so one instance can run any of the
/// public checks; the only shared mutable state is the static OS-id cache.
/// </summary>
public class EnvironmentTester : IEnvironmentTester
{
    // 软件 Key
    private const string EasiObservation = "EasiObservation";
    /// <summary>
    /// Each constant's value must equal a "name" in the downloaded requirement list, because it is
    /// the key for both that list and PcSoftwareKeys. For example, EasiNote5 is looked up in the
    /// requirements as "EN" and read from the registry under "EasiNote5".
    /// </summary>
    private const string SeewoService = "SeewoHugo";
    private const string ResidentSideBar = "Sidebar";
    private const string EasiNote5 = "EN";

    // Windows 特有
    private const string SeewoHttpTunnel = "SeewoHttpTunnel";
    /// <summary>
    /// These keys exist only in the Windows table, so callers request them only on Windows;
    /// NetworkService has no entry in either table because CheckPcSoftwareVersion reads it with a
    /// dedicated registry helper.
    /// </summary>
    private const string SeewoIfpService = "seewoifpservice";
    private const string NetworkService = "NetworkService";
    private const string EasiCamera = "EasiCamera";
    private const string EasiCare = "Easicare";
    private const string EasiScreenPerception = "EasiScreenPerception";

    /// <summary>
    /// Process-wide cache filled by GetOperatingSystemId once an id is found; a failed lookup
    /// leaves it null so the next call tries again.
    /// </summary>
    private static string? _operatingSystemId = null;

    /// <summary>
    /// Maps requirement keys to the names that SoftwareVersionHelper looks up in the Windows
    /// registry.
    /// </summary>
    [SupportedOSPlatform("windows")]
    private readonly Dictionary<string, string> _windowsPcSoftwareKeys = new()
    {
        { EasiObservation, "EasiObservation" },
        { SeewoService, "SeewoService" },
        { ResidentSideBar, "JalviRa" },
        { EasiNote5, "EasiNote5" },
        { SeewoHttpTunnel, "SeewoHttpTunnel" },
        { SeewoIfpService, "SeewoIfpService" },
        { EasiCamera, "EasiCamera" },
        { EasiCare, "EasiCare" },
        { EasiScreenPerception, "EasiScreenPerception" },
    };

    /// <summary>
    /// Maps requirement keys to Linux package identifiers passed to
    /// SoftwareVersionHelper.GetAppVersion; it covers five of the keys.
    /// </summary>
    private readonly Dictionary<string, string> _linuxPcSoftwareKeys = new()
    {
        { EasiObservation, "com.seewo.easiobservation" },
        { SeewoService, "com.seewo.terminalmanager" },
        { ResidentSideBar, "com.seewo.jalvira" },
        { EasiNote5, "com.seewo.easinote5" },
        { EasiScreenPerception, "com.seewo.easiscreenperception" }
    };

    /// <summary>
    /// Chooses the lookup table for the running OS. Any OS other than Windows or Linux throws
    /// NotSupportedException, which CheckPcSoftwareVersion catches and reports as
    /// GetPCSoftwareVersionFailed.
    /// </summary>
    private Dictionary<string, string> PcSoftwareKeys
    {
        get
        {
            if (OperatingSystem.IsWindows())
            {
                return _windowsPcSoftwareKeys;
            }
            if (OperatingSystem.IsLinux())
            {
                return _linuxPcSoftwareKeys;
            }
            throw new NotSupportedException("[EnvironmentTester] 不支持的系统");
        }
    }

    /// <summary>
    /// Each numbered step invokes stepCallback before doing its work and returns at once on
    /// failure, so a caller can pair the last reported step with the returned code. Bare
    /// EnvironmentTestResultCode values are returned where an EnvironmentTestResult is expected and
    /// convert implicitly.
    /// </summary>
    public async Task<EnvironmentTestResult> CheckClassObservationEnvironment(
        Action<EnvironmentTestStep> stepCallback,
        CancellationToken cancellationToken)
    {
        Log.Info("[EnvironmentTester] Start CheckClassObservationEnvironment");

        // Cancellation is polled between steps rather than passed into most calls, so a step that
        // has already started runs to its end before Cancel is returned.
        if (cancellationToken.IsCancellationRequested) return EnvironmentTestResultCode.Cancel;

        // 1. 检查学校信息
        stepCallback?.Invoke(EnvironmentTestStep.CheckSchoolBinding);
        var schoolInfoResult = await new SchoolInfoManager().GetSchoolInfoAsync();
        // A failed lookup and a successful lookup with no school code give different codes: an
        // exception maps to CheckSchoolBindingFailed, while a null SchoolInfo or an empty
        // SchoolCode maps to NotBindingSchool.
        if (schoolInfoResult is { IsSuccess: false, Exception: var schoolInfoException })
        {
            Log.Error($"[EnvironmentTester] GetSchoolInfoAsync error.", schoolInfoException);
            return EnvironmentTestResultCode.CheckSchoolBindingFailed;
        }
        // SchoolInfo is a nullable value type; once the SchoolCode test passes it is non-null,
        // which the later schoolInfo.Value in the report call relies on.
        SchoolInfo? schoolInfo = schoolInfoResult.Value;
        if (string.IsNullOrEmpty(schoolInfo?.SchoolCode))
        {
            return EnvironmentTestResultCode.NotBindingSchool;
        }

        // 2. 检查网络连接
        if (cancellationToken.IsCancellationRequested) return EnvironmentTestResultCode.Cancel;
        stepCallback?.Invoke(EnvironmentTestStep.CheckPCNetwork);
        if (!await NetworkStateHelper.IsConnectedAsync())
        {
            return EnvironmentTestResultCode.CheckPCNetworkBad;
        }

        // 3. 获取计算设备信息
        if (cancellationToken.IsCancellationRequested) return EnvironmentTestResultCode.Cancel;
        stepCallback?.Invoke(EnvironmentTestStep.GetComputingDeviceInfo);
        // A null device type stops the check here, which makes the later (AIDeviceType) casts of
        // ccsDeviceType sound.
        var ccsDeviceType = Container.Current.EnsureGet<ISeewoAIService>()
            .AIDeviceType;
        if (ccsDeviceType is null)
        {
            return EnvironmentTestResultCode.GetComputingDeviceTypeFailed;
        }

        // 4. 是否智笔槽设备
        if (cancellationToken.IsCancellationRequested) return EnvironmentTestResultCode.Cancel;
        stepCallback?.Invoke(EnvironmentTestStep.GetIwbInfo);
        // Only high-generation models must also resolve their model through TryGetModel; other
        // devices pass this step without a lookup. The same checker is reused by the camera checks
        // in step 7.
        var checker = new SeewoHighGenerationModelChecker(IWBInfoHelper.GetIWBGeneration());
        if (checker.IsSeewoHighGenerationModel() && !await checker.TryGetModel())
        {
            return EnvironmentTestResultCode.GetIwbInfoFailed;
        }

        // 5. 获取软件版本要求
        if (cancellationToken.IsCancellationRequested) return EnvironmentTestResultCode.Cancel;
        stepCallback?.Invoke(EnvironmentTestStep.GetVersionRequirements);
        JObject? requirements = await GetVersionRequirements();
        if (requirements is null)
        {
            return EnvironmentTestResultCode.GetVersionRequirementsFailed;
        }

        // 6. 检查 PC 软件版本是否符合要求
        stepCallback?.Invoke(EnvironmentTestStep.CheckPCSoftwareVersion);
        // A null map means the requirement document had no usable list for this OS and
        // architecture, or one of its entries failed to parse.
        Dictionary<string, Version>? pcSoftwareVersionRequirements = GetPcSoftwareRequirements(requirements);
        if (pcSoftwareVersionRequirements is null)
        {
            return EnvironmentTestResultCode.ParseVersionRequirementsFailed;
        }
        // 易观
        var checkPcSoftwareVersionsCode = CheckPcSoftwareVersions(
            [EasiObservation, SeewoService, ResidentSideBar, EasiNote5],
            pcSoftwareVersionRequirements);
        // A non-zero Code means failure; the result from CheckPcSoftwareVersions is returned as
        // is, so its unfinished-item text naming the failing key reaches the caller.
        if (checkPcSoftwareVersionsCode.Code != 0)
        {
            return checkPcSoftwareVersionsCode;
        }
        // On Windows the required set grows with the hardware: generation-7 devices also need
        // NetworkService, and a DF15 computing device also needs SeewoIfpService and
        // SeewoHttpTunnel. Each group is checked only after the previous group has passed.
        if (OperatingSystem.IsWindows())
        {
            if (HardwareRecognizer.IsGeneration7Device)
            {
                checkPcSoftwareVersionsCode = CheckPcSoftwareVersions(
                    [NetworkService],
                    pcSoftwareVersionRequirements);
                if (checkPcSoftwareVersionsCode.Code != 0)
                {
                    return checkPcSoftwareVersionsCode;
                }
            }

            // 投屏服务 + Http 隧道
            if (ccsDeviceType == AIDeviceType.DF15)
            {
                checkPcSoftwareVersionsCode = CheckPcSoftwareVersions(
                    [SeewoIfpService, SeewoHttpTunnel],
                    pcSoftwareVersionRequirements);
                if (checkPcSoftwareVersionsCode.Code != 0)
                {
                    return checkPcSoftwareVersionsCode;
                }
            }
        }

        // For high-generation models this only reports the CheckIWBFirmwareVersion step to the
        // caller before moving on to step 7.
        if (checker.IsSeewoHighGenerationModel())
        {
            if (cancellationToken.IsCancellationRequested) return EnvironmentTestResultCode.Cancel;
            stepCallback?.Invoke(EnvironmentTestStep.CheckIWBFirmwareVersion);
        }

        // 7. 检查计算设备版本是否符合要求
        if (cancellationToken.IsCancellationRequested) return EnvironmentTestResultCode.Cancel;
        stepCallback?.Invoke(EnvironmentTestStep.CheckComputingDeviceSoftwareVersion);
        // The computing-device tester is built from the same requirement document, so PC and
        // device versions come from one download.
        var computingDeviceEnvironmentTester = new ComputingDeviceEnvironmentTester(requirements);
        var parserVersionResult = computingDeviceEnvironmentTester.ParserVersion((AIDeviceType)ccsDeviceType, true);
        if (parserVersionResult.Code != 0)
        {
            return parserVersionResult;
        }
        // The installed component versions are fetched once and shared by the minimum-version
        // check and both camera checks below.
        IReadOnlyList<CurrentVersionInfo>? computingDeviceSoftwareVersions = await computingDeviceEnvironmentTester.GetComputingDeviceSoftwareVersions();
        if (computingDeviceSoftwareVersions is null)
        {
            return EnvironmentTestResultCode.GetComputingDeviceSoftwareVersionFailed;
        }
        // Names of the computing-device components whose minimum versions classroom observation
        // requires; CheckAITeachingEnvironment checks only control-edge-server.
        var dfKeys = new List<string>
        {
            "firmware",
            "edulyse-media",
            "model",
            "iot-client",
            "monitor",
            "control-edge-server",
        };
        var checkDfSoftwareMinimumVersionMetResult = computingDeviceEnvironmentTester.CheckDFSoftwareMinimumVersionMet(dfKeys, computingDeviceSoftwareVersions);
        if (checkDfSoftwareMinimumVersionMetResult.Code != 0)
        {
            return checkDfSoftwareMinimumVersionMetResult;
        }
        // Student and teacher camera checks run in that order, and the teacher check runs only if
        // the student check returned Code 0.
        var checkStudentCameraEnvironmentTestResult = await computingDeviceEnvironmentTester.CheckStudentCameraEnvironmentTestResultAsync(computingDeviceSoftwareVersions, checker, (AIDeviceType)ccsDeviceType);
        if (checkStudentCameraEnvironmentTestResult.Code != 0)
        {
            return checkStudentCameraEnvironmentTestResult;
        }
        if (cancellationToken.IsCancellationRequested) return EnvironmentTestResultCode.Cancel;
        var checkTeacherCameraEnvironmentTestResult = computingDeviceEnvironmentTester.CheckTeacherCameraEnvironmentTestResult(computingDeviceSoftwareVersions, checker, (AIDeviceType)ccsDeviceType);
        if (checkTeacherCameraEnvironmentTestResult.Code != 0)
        {
            return checkTeacherCameraEnvironmentTestResult;
        }

        // 8. 检查计算设备网络
        if (cancellationToken.IsCancellationRequested) return EnvironmentTestResultCode.Cancel;
        stepCallback?.Invoke(EnvironmentTestStep.CheckComputingDeviceNetwork);
        // The upload speed is kept for the report sent after success; it may be null even when the
        // code is Success.
        var (code, uploadSpeed) = await CheckComputingDeviceNetwork();
        if (code != 0)
        {
            return code;
        }

        // 9. 运行测试班级
        if (cancellationToken.IsCancellationRequested) return EnvironmentTestResultCode.Cancel;
        stepCallback?.Invoke(EnvironmentTestStep.RunTestClass);
        RoomAcousticsParaMeasureResult? roomAcousticsParaMeasureResult = null;

        string? classId = null;

        // Runs the test class on a pool thread and turns every failure into
        // ExceptionDuringTestClass, or into Cancel when the caller's own token stopped it.
        var seewoAiTestClassService = new SeewoAiTestClassService();
        try
        {
            // 1. 开始测试班级
            var seewoAiServiceExecutionResult = await Task.Run(
                () => seewoAiTestClassService.RunTestClassAsync(cancellationToken));
            // ClassId is read before IsSuccess is tested; a call that succeeds but carries no
            // ClassId is rejected further down.
            classId = seewoAiServiceExecutionResult.Data?.ClassId;
            if (!seewoAiServiceExecutionResult.IsSuccess)
            {
                Log.Error(
                    $"[EnvironmentTester] RunTestClass Error, Code: {seewoAiServiceExecutionResult.ErrorCode}, Message: {seewoAiServiceExecutionResult.Message}",
                    seewoAiServiceExecutionResult.Exception);
                // 运行测试班级检测报错，终止检测
                const byte exceptionErrorCodeOverflow = byte.MaxValue;
                // The service error code is clamped to fit the result's byte field: 300 becomes
                // 255, while 42 passes through as 42.
                var errorCode = seewoAiServiceExecutionResult.ErrorCode > exceptionErrorCodeOverflow
                    ? exceptionErrorCodeOverflow
                    : seewoAiServiceExecutionResult.ErrorCode;
                return new EnvironmentTestResult(EnvironmentTestResultCode.ExceptionDuringTestClass,
                    errorCode: (byte)errorCode);
            }
        }
        catch (Exception exception)
        {
            Log.Error("[EnvironmentTester] RunTestClass", exception);
            // Only a cancellation tied to the caller's token counts as Cancel; an
            // OperationCanceledException raised for any other token is treated as a test-class
            // exception.
            if (exception is OperationCanceledException ex && ex.CancellationToken == cancellationToken)
            {
                return EnvironmentTestResultCode.Cancel;
            }
            return EnvironmentTestResultCode.ExceptionDuringTestClass;
        }
        Log.Info($"[EnvironmentTester] RunTestClass ClassId: {classId}");
        // Reached only after a successful run, so a null id here means the service reported
        // success without returning a class.
        if (classId is null)
        {
            return EnvironmentTestResultCode.ExceptionDuringTestClass;
        }

        // 10. 检查班级有效性
        if (cancellationToken.IsCancellationRequested) return EnvironmentTestResultCode.Cancel;
        stepCallback?.Invoke(EnvironmentTestStep.CheckClassEffective);
        // Polls the test class until it passes, fails, times out after six minutes, or is
        // cancelled; see CheckClassEffective.
        var checkClassEffectiveResult = await CheckClassEffective(classId, cancellationToken);
        if (checkClassEffectiveResult.Code != 0)
        {
            return checkClassEffectiveResult;
        }

        // The report below is not awaited, so Success returns without waiting on the upload.
        // ReportClassObservationEnvironmentTestResults catches and logs its own exceptions, so a
        // failed report does not change this result.
        Log.Info("[EnvironmentTester] CheckClassObservationEnvironment Success");

        // 注：这里不等待上报结果
        _ = ReportClassObservationEnvironmentTestResults(schoolInfo.Value, uploadSpeed, roomAcousticsParaMeasureResult);

        return EnvironmentTestResultCode.Success;
    }

    /// <summary>
    /// Ai 教学软件配套环境检测
    /// </summary>
    /// <param name="stepCallback"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    public async Task<EnvironmentTestResult> CheckAITeachingEnvironment(
        Action<EnvironmentTestStep> stepCallback,
        CancellationToken cancellationToken)
    {
        // A lighter check for AI teaching: it starts with the device step, needs no school binding
        // and runs no test class.
        Log.Info("[EnvironmentTester] Start CheckAITeachingEnvironment");

        // 1. 获取计算设备信息 || 可视化操作端
        stepCallback?.Invoke(EnvironmentTestStep.GetComputingDeviceInfo);
        var ccsDeviceType = Container.Current.EnsureGet<ISeewoAIService>(
        ).AIDeviceType;
        // The check fails here only when there is no device type and GetHasKindLink reports false.
        // With a link but no device type it goes on, and the computing-device version step below
        // is skipped.
        var hasKindLink = Container.Current.EnsureGet<ISeewoAIService>().GetHasKindLink();
        // 1.1 task-x: 兼容效果分析仪阉割模式
        if (ccsDeviceType is null && hasKindLink is false)
        {
            return EnvironmentTestResultCode.GetComputingDeviceTypeFailed;
        }

        // 2. 检查网络连接
        if (cancellationToken.IsCancellationRequested) return EnvironmentTestResultCode.Cancel;
        stepCallback?.Invoke(EnvironmentTestStep.CheckPCNetwork);
        if (!await NetworkStateHelper.IsConnectedAsync())
        {
            return EnvironmentTestResultCode.CheckPCNetworkBad;
        }

        // 3. 获取软件版本要求
        if (cancellationToken.IsCancellationRequested) return EnvironmentTestResultCode.Cancel;
        stepCallback?.Invoke(EnvironmentTestStep.GetVersionRequirements);
        JObject? requirements = await GetVersionRequirements();
        if (requirements is null)
        {
            return EnvironmentTestResultCode.GetVersionRequirementsFailed;
        }

        // 4. 检查 PC 软件版本是否符合要求
        if (cancellationToken.IsCancellationRequested) return EnvironmentTestResultCode.Cancel;
        stepCallback?.Invoke(EnvironmentTestStep.CheckPCSoftwareVersion);
        Dictionary<string, Version>? pcSoftwareVersionRequirements = GetPcSoftwareRequirements(requirements);
        if (pcSoftwareVersionRequirements is null)
        {
            return EnvironmentTestResultCode.ParseVersionRequirementsFailed;
        }

        // 5. 效果分析仪所用贯标软件检测
        var checkPcSoftwareVersionsCode = CheckPcSoftwareVersions(
            OperatingSystem.IsWindows()
                ? new[] { EasiObservation, EasiCamera, EasiScreenPerception }
                : new[] { EasiObservation, EasiScreenPerception },
            pcSoftwareVersionRequirements);
        if (checkPcSoftwareVersionsCode.Code != 0)
        {
            return checkPcSoftwareVersionsCode;
        }

        // 6. 检查计算设备版本是否符合要求
        stepCallback?.Invoke(EnvironmentTestStep.CheckComputingDeviceSoftwareVersion);
        // Only control-edge-server is compared on the computing device here; when the device type
        // is null the step is still reported through the callback but nothing is checked.
        if (ccsDeviceType is not null)
        {
            var computingDeviceEnvironmentTester = new ComputingDeviceEnvironmentTester(requirements);
            var parserVersionResult = computingDeviceEnvironmentTester.ParserVersion((AIDeviceType)ccsDeviceType, false);
            if (parserVersionResult.Code != 0)
            {
                return parserVersionResult;
            }

            IReadOnlyList<CurrentVersionInfo>? computingDeviceSoftwareVersions =
                await computingDeviceEnvironmentTester.GetComputingDeviceSoftwareVersions();
            if (computingDeviceSoftwareVersions is null)
            {
                return EnvironmentTestResultCode.GetComputingDeviceSoftwareVersionFailed;
            }

            var dfKeys = new List<string>
            {
                "control-edge-server",
            };
            var checkDfSoftwareMinimumVersionMetResult =
                computingDeviceEnvironmentTester.CheckDFSoftwareMinimumVersionMet(dfKeys,
                    computingDeviceSoftwareVersions);
            if (checkDfSoftwareMinimumVersionMetResult.Code != 0)
            {
                return checkDfSoftwareMinimumVersionMetResult;
            }
        }

        Log.Info("[EnvironmentTester] CheckAITeachingEnvironment Success");
        return EnvironmentTestResultCode.Success;
    }

    /// <summary>
    /// Ai 评课软件配套环境检测
    /// </summary>
    /// <param name="stepCallback"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    public async Task<EnvironmentTestResult> CheckAIEvaluationEnvironment(
        Action<EnvironmentTestStep> stepCallback,
        CancellationToken cancellationToken)
    {
        // The lightest check: it needs no device information. On Linux it ends after the
        // requirement list parses, and on Windows it also requires EasiCare.
        Log.Info("[EnvironmentTester] Start CheckAIEvaluationEnvironment");

        // 1. 检查网络连接
        stepCallback?.Invoke(EnvironmentTestStep.CheckPCNetwork);
        if (!await NetworkStateHelper.IsConnectedAsync())
        {
            return EnvironmentTestResultCode.CheckPCNetworkBad;
        }

        // 2. 获取软件版本要求
        if (cancellationToken.IsCancellationRequested) return EnvironmentTestResultCode.Cancel;
        stepCallback?.Invoke(EnvironmentTestStep.GetVersionRequirements);
        JObject? requirements = await GetVersionRequirements();
        if (requirements is null)
        {
            return EnvironmentTestResultCode.GetVersionRequirementsFailed;
        }

        // 3. 检查 PC 软件版本是否符合要求
        if (cancellationToken.IsCancellationRequested) return EnvironmentTestResultCode.Cancel;
        stepCallback?.Invoke(EnvironmentTestStep.CheckPCSoftwareVersion);
        Dictionary<string, Version>? pcSoftwareVersionRequirements = GetPcSoftwareRequirements(requirements);
        if (pcSoftwareVersionRequirements is null)
        {
            return EnvironmentTestResultCode.ParseVersionRequirementsFailed;
        }

        // 4. 课件打包工具检测
        if (OperatingSystem.IsWindows())
        {
            var checkPcSoftwareVersionsCode = CheckPcSoftwareVersions(
                [EasiCare],
                pcSoftwareVersionRequirements);
            if (checkPcSoftwareVersionsCode.Code != 0)
            {
                return checkPcSoftwareVersionsCode;
            }
        }

        Log.Info("[EnvironmentTester] CheckAIEvaluationEnvironment Success");
        return EnvironmentTestResultCode.Success;
    }

    /// <summary>
    /// Returns the "data" object of the requirement response, or null when the request fails, the
    /// body is not valid JSON, or "data" is missing or not an object; each failure is logged.
    /// </summary>
    private async Task<JObject?> GetVersionRequirements()
    {
        var edulyseDeviceTestHost = Container.Current.EnsureGet<EasiObservationConfigurator>();
        string url;
        // Picks the endpoint from the configurator. The production endpoint is the default; the
        // test environment uses a fixed test endpoint unless a custom host is configured.
        if (edulyseDeviceTestHost.IsUseTestEnvironment)
        {
            // 测试环境请求地址
            if (!edulyseDeviceTestHost.IsUseCustomEdulyseDeviceTestHost)
            {
                url = "https://analysis.example/api/admin/test/device/related-resource";
            }
            else
            {
                var host = edulyseDeviceTestHost.CustomEdulyseDeviceTestHost;
                if (!host.StartsWith("http://") && !host.StartsWith("https://"))
                {
                    host = $"http://{host}";
                }

                url = $"{host}/api/admin/device/related-resource";
            }
        }
        else
        {
            // 正式环境请求地址
            url = "https://analysis.example/api/admin/device/related-resource";
        }

        try
        {
            var httpClient = new HttpClient();
            Log.Info($"[EnvironmentTester] GetVersionRequirements request url: {url}");
            var body = await httpClient.GetStringAsync(url);
            // The requirement tables sit under the top-level "data" property; a non-object value
            // there is treated the same as a missing one.
            var requirements = JObject.Parse(body)?["data"] as JObject;
            if (requirements is null)
            {
                Log.Error($"[EnvironmentTester] GetVersionRequirements parse error. Response string: {body}");
            }

            return requirements;
        }
        catch (Exception e)
        {
            Log.Error($"[EnvironmentTester] GetVersionRequirements request error.", e);
            return null;
        }
    }

    /// <summary>
    /// Builds the map from the array stored under "{os id}&amp;{architecture}&amp;seewoSoftware" in
    /// the requirement data. Each element supplies "name" and "latestVersion". Any bad entry
    /// discards the whole map and returns null, so no partial requirements are ever used.
    /// </summary>
    private Dictionary<string, Version>? GetPcSoftwareRequirements(JObject requirements)
    {
        var versionRequirements = new Dictionary<string, Version>();
        // For example, Windows on x64 gives "windows&x64&seewoSoftware"; on Linux the middle part
        // is the ID read from /etc/os-release.
        var selfName = $"{GetOperatingSystemId()}&{GetArchitecture()}&seewoSoftware";
        if (requirements[selfName] is not JArray self)
        {
            Log.Error($"[EnvironmentTester] Not found {selfName} versions");
            return null;
        }

        try
        {
            // A missing field, an unparsable version or a duplicate name makes Dictionary.Add or
            // the parse throw, which lands in the catch below. An empty array yields an empty map,
            // and every later key lookup then fails with ParseVersionRequirementsFailed.
            foreach (var requirement in self)
            {
                string? name = requirement["name"]!.Value<string>();
                Version version = Version.Parse(requirement["latestVersion"]!.Value<string>()!);
                if (name is null)
                {
                    throw new Exception("Name not found");
                }

                versionRequirements.Add(name, version);
            }
        }
        catch (Exception e)
        {
            // The raw array is logged so the entry that failed to parse can be found.
            Log.Error($"[EnvironmentTester] GetPcSoftwareRequirements parse error. Data: {self.ToString()}", e);
            return null;
        }

        return versionRequirements;
    }

    /// <summary>
    /// Checks the keys in order and stops at the first failure, wrapping its code with one
    /// unfinished item that names the key; keys after it are not checked.
    /// </summary>
    private EnvironmentTestResult CheckPcSoftwareVersions(
        IReadOnlyList<string> keys,
        Dictionary<string, Version> requirements)
    {
        foreach (var key in keys)
        {
            var result = CheckPcSoftwareVersion(key, requirements);
            if (result != EnvironmentTestResultCode.Success)
            {
                return new EnvironmentTestResult(result, unfinishedItems: [$"{key}检测未通过"]);
            }
        }

        return EnvironmentTestResultCode.Success;
    }

    /// <summary>
    /// Three distinct failures: a key absent from the requirements gives
    /// ParseVersionRequirementsFailed, an installed version that cannot be read or parsed gives
    /// GetPCSoftwareVersionFailed, and a version not meeting IsNewerThanOrEqualTo gives
    /// SoftwareVersionNotLatest.
    /// </summary>
    private EnvironmentTestResultCode CheckPcSoftwareVersion(
        string key,
        Dictionary<string, Version> requirements)
    {
        if (requirements.TryGetValue(key, out var version))
        {
            try
            {
                if (OperatingSystem.IsWindows())
                {
                    string? versionString = null;
                    // NetworkService has no entry in PcSoftwareKeys, so it must take this
                    // dedicated registry lookup; any other key missing from the table would throw
                    // and be caught below.
                    if (key == NetworkService)
                    {
                        versionString = SoftwareVersionHelper.GetNetworkServiceVersionFromRegistry();
                    }
                    else
                    {
                        versionString = SoftwareVersionHelper.GetSoftwareVersionFromRegistry(PcSoftwareKeys[key]);
                    }

                    // A null version string means the software is not installed or its registry
                    // entry is unreadable; it is reported the same way as a parse failure.
                    if (versionString is null)
                    {
                        Log.Error($"[EnvironmentTester] GetPCSoftwareVersionFailed. Key: {key}.");
                        return EnvironmentTestResultCode.GetPCSoftwareVersionFailed;
                    }

                    // Version.Parse throws on malformed strings, such as a missing minor part or
                    // non-numeric text; the catch below turns that into
                    // GetPCSoftwareVersionFailed.
                    Version installedVersion = Version.Parse(versionString);
                    Log.Info($"[EnvironmentTester] CheckPcSoftwareVersion {key} Installed version: {installedVersion}. Require version: {version}.");
                    return installedVersion.IsNewerThanOrEqualTo(version)
                        ? EnvironmentTestResultCode.Success
                        : EnvironmentTestResultCode.SoftwareVersionNotLatest;
                }
                else if (OperatingSystem.IsLinux())
                {
                    // On Linux the version comes from the package identifier in the Linux table; a
                    // key without an entry there throws and is caught below.
                    string versionString =
                        SoftwareVersionHelper.GetAppVersion(PcSoftwareKeys[key]);
                    if (versionString is null)
                    {
                        Log.Error($"[EnvironmentTester] GetPCSoftwareVersionFailed. Key: {key}.");
                        return EnvironmentTestResultCode.GetPCSoftwareVersionFailed;
                    }

                    var installedVersion = Version.Parse(versionString);
                    Log.Info($"[EnvironmentTester] CheckPcSoftwareVersion {key} Installed version: {installedVersion}. Require version: {version}.");
                    return installedVersion.IsNewerThanOrEqualTo(version)
                        ? EnvironmentTestResultCode.Success
                        : EnvironmentTestResultCode.SoftwareVersionNotLatest;
                }
                else
                {
                    throw new PlatformNotSupportedException();
                }
            }
            catch (Exception e)
            {
                Log.Error("[EnvironmentTester] CheckPcSoftwareVersion failed.", e);
            }

            // Reached only after an exception, because every branch of the try that completes
            // returns its own code.
            return EnvironmentTestResultCode.GetPCSoftwareVersionFailed;
        }

        // The server list has no entry for this key, which is treated as a requirement-parsing
        // problem rather than a local one.
        Log.Error($"[EnvironmentTester] CheckPcSoftwareVersion {key} version not found.");
        return EnvironmentTestResultCode.ParseVersionRequirementsFailed;
    }

    /// <summary>
    /// A null domain check means the check itself could not run
    /// (CheckComputingDeviceNetworkFailed), while false means it ran and the device cannot reach
    /// the domains (ComputingDeviceNetworkBad).
    /// </summary>
    private async Task<(EnvironmentTestResultCode code, int? speed)> CheckComputingDeviceNetwork()
    {
        var service = Container.Current.EnsureGet<ISeewoAIService>();
        var doComputingDeviceDomainCheckResult =
            await service.DoComputingDeviceDomainCheck();
        if (doComputingDeviceDomainCheckResult is null)
        {
            return (EnvironmentTestResultCode.CheckComputingDeviceNetworkFailed, null);
        }
        if (doComputingDeviceDomainCheckResult is false)
        {
            return (EnvironmentTestResultCode.ComputingDeviceNetworkBad, null);
        }
        // The upload test runs only after the domain check passes. Its speed is returned with
        // Success even when it is null, so a missing speed does not fail the step.
        var speed = await service.DoComputingDeviceUploadTest();
        return (EnvironmentTestResultCode.Success, speed);
    }

    /// <summary>
    /// Posts the site information, the edge box "msn" property and the measured values as JSON. The
    /// response is only logged and its status is never checked.
    /// </summary>
    private async Task ReportClassObservationEnvironmentTestResults(
        SchoolInfo value,
        int? uploadSpeed,
        RoomAcousticsParaMeasureResult? roomAcousticsParaMeasureResult)
    {
        try
        {
            var edulyseDeviceTestHost = Container.Current.EnsureGet<EasiObservationConfigurator>();
            string url;
            // Endpoint choice follows GetVersionRequirements, but the custom host is used exactly
            // as configured, with no scheme added.
            if (edulyseDeviceTestHost.IsUseTestEnvironment)
            {
                if (!edulyseDeviceTestHost.IsUseCustomEdulyseDeviceTestHost)
                {
                    url = "https://analysis.example/api/device/test/pc/upload/environment/detection/result";
                }
                else
                {
                    url = $"{edulyseDeviceTestHost.CustomEdulyseDeviceTestHost}/api/device/pc/upload/environment/detection/result";
                }
            }
            else
            {
                url = "https://analysis.example/api/device/pc/upload/environment/detection/result";
            }

            // edgeBoxMsn comes from the agent property whose key is "msn"; a missing agent,
            // property list or entry gives an empty string.
            var value1 = new JObject
            {
                ["siteInfo"] = new JObject
                {
                    ["buildingName"] = value.BuildingName,
                    ["buildingUid"] = value.BuildingUid,
                    ["schoolName"] = value.SchoolName,
                    ["schoolCode"] = value.SchoolCode,
                    ["roomName"] = value.RoomName,
                    ["roomUid"] = value.RoomUid
                },
                ["edgeBoxMsn"] = Container.Current.EnsureGet<ISeewoAIService>()
                    .CCSAgentInfo?.Properties?.FirstOrDefault(x => x.Key == "msn")?.Value ?? string.Empty
            };
            var checkList = new JArray();

            // Each available measurement becomes a {key, value} item; missing values are left out,
            // so checkList may be sent empty.
            if (uploadSpeed is { } speed)
            {
                var checkItem = new JObject
                {
                    ["key"] = "UploadSpeed",
                    ["value"] = new JObject
                    {
                        ["value"] = speed,
                    },
                };

                checkList.Add(checkItem);
            }

            if (roomAcousticsParaMeasureResult is not null)
            {
                var checkItem = new JObject
                {
                    ["key"] = "SytazoRoomAcouMResult",
                    ["value"] = new JObject(roomAcousticsParaMeasureResult),
                };

                checkList.Add(checkItem);
            }

            value1["checkList"] = checkList;

            var data = value1.ToString();
            Log.Info("[EnvironmentTester] Report data " + data);
            // Failures while posting or reading the response are caught below and only logged,
            // because the caller does not await this task.
            var response = await new HttpClient().PostAsync(url, new StringContent(data, Encoding.UTF8, "application/json"));
            string stringAsync = await response.Content.ReadAsStringAsync();

            Log.Info("[EnvironmentTester] Report data response: " + stringAsync);
        }
        catch (Exception e)
        {
            Log.Error("[EnvironmentTester] ReportClassObservationEnvironmentTestResults error", e);
        }
    }

    /// <summary>
    /// Polls the test class every ten seconds for up to six minutes, which is about 36 polls.
    /// SUCCESS and FAIL end the loop, and any other state keeps polling. The exception handlers
    /// tell user cancellation apart from the timeout.
    /// </summary>
    private async Task<EnvironmentTestResult> CheckClassEffective(
        string classId,
        CancellationToken cancellationToken)
    {
        CancellationTokenSource timeoutTokenSource = new();
        // The timeout gets its own source so the catch block can tell a timeout from user
        // cancellation after both are linked.
        timeoutTokenSource.CancelAfter(TimeSpan.FromMinutes(6));
        var timeoutToken = timeoutTokenSource.Token;
        // Either the six-minute timeout or the caller's token cancels both the loop check and the
        // delay between polls.
        var linkedToken = CancellationTokenSource.CreateLinkedTokenSource(timeoutToken, cancellationToken).Token;

        TestClassEffectiveResult? lastResult = null;
        try
        {
            var seewoAiService = Container.Current.EnsureGet<ISeewoAIService>();
            // Tracks one unanswered poll. A single null result is tolerated, a second consecutive
            // null fails the check, and any non-null result resets the flag.
            var retriedNetworkErrors = false;
            while (true)
            {
                linkedToken.ThrowIfCancellationRequested();

                var result = await seewoAiService.CheckTestClassEffective(classId);
                lastResult = result;
                // lastResult is overwritten even with null, so if the last poll before the timeout
                // got no answer, the timeout result carries no unfinished items.
                if (result is null)
                {
                    Log.Warn("[EnvironmentTester] CheckClassEffective failed");
                    // 获取检测结果的时候，有检测网络不通
                    if (retriedNetworkErrors)
                    {
                        return EnvironmentTestResultCode.CheckClassEffectiveFailed;
                    }
                    else
                    {
                        retriedNetworkErrors = true;
                    }
                }
                else
                {
                    retriedNetworkErrors = false;
                    if (result.State == "SUCCESS")
                    {
                        return EnvironmentTestResultCode.Success;
                    }

                    // A FAIL result lists the reasons of the unfinished targets, with null reasons
                    // dropped; the list is null when the result has no targets.
                    if (result.State == "FAIL")
                    {
                        var unfinishedTargets = result?.UnfinishedTargets
                            ?.Select(x => x.Reason)
                            .Where(x => x is not null)
                            .ToList();
                        return new EnvironmentTestResult(EnvironmentTestResultCode.CheckClassEffectiveBad,
                            unfinishedItems: unfinishedTargets);
                    }
                }

                // This delay throws OperationCanceledException on timeout or cancellation, which
                // ends the loop through the catch below.
                await Task.Delay(TimeSpan.FromSeconds(10), linkedToken);
            }
        }
        catch (OperationCanceledException ex)
        {
            // 任务链中最早取消
            if (cancellationToken.IsCancellationRequested)
            {
                return EnvironmentTestResultCode.Cancel;
            }
            else if (timeoutToken.IsCancellationRequested)
            {
                // 6min 超时
                var unfinishedTargets = lastResult?.UnfinishedTargets?.Select(x => x.Reason)
                    .Where(x => x is not null)
                    .ToList();
                // On timeout the reasons come from the last poll that returned data, so the caller
                // can see which targets were still unfinished.
                return new EnvironmentTestResult(EnvironmentTestResultCode.CheckClassEffectiveTimeout,
                    unfinishedItems: unfinishedTargets);
            }
            else
            {
                // An OperationCanceledException with neither token cancelled falls through to the
                // generic CheckClassEffectiveFailed below.
                Log.Error("[EnvironmentTester] CheckClassEffective error.", ex);
            }
        }
        catch (Exception ex)
        {
            Log.Error("[EnvironmentTester] CheckClassEffective error.", ex);
        }

        return EnvironmentTestResultCode.CheckClassEffectiveFailed;
    }

    /// <summary>
    /// Returns "windows" on Windows and the os-release ID on Linux, and caches the value for the
    /// process. When no ID is found it returns "unknown" without caching it.
    /// </summary>
    private static string GetOperatingSystemId()
    {
        if (_operatingSystemId is not null)
        {
            return _operatingSystemId;
        }

        if (OperatingSystem.IsWindows())
        {
            _operatingSystemId = "windows";
            Log.Info($"[EnvironmentTester] 操作系统 ID: {_operatingSystemId}");
            return _operatingSystemId;
        }
        else if (OperatingSystem.IsLinux())
        {
            // Any error reading /etc/os-release propagates to the caller, which is outside
            // GetPcSoftwareRequirements' try block.
            string[] infos = File.ReadAllLines("/etc/os-release");
            foreach (var info in infos)
            {
                // Splitting at the first '=' only keeps values that contain '='. The exact "ID"
                // match skips keys such as VERSION_ID and ID_LIKE, and a line like ID="ubuntu"
                // gives ubuntu once the quotes are trimmed.
                var kv = info.Split('=', 2);
                if (kv[0].Trim() == "ID")
                {
                    _operatingSystemId = kv[1].Trim().Trim('"');
                    Log.Info($"[EnvironmentTester] 操作系统 ID: {_operatingSystemId}");
                    return _operatingSystemId;
                }
            }
        }

        Log.Warn("[EnvironmentTester] 无法获取操作系统 ID");
        // "unknown" becomes part of the requirement key, so a Linux system without an ID line is
        // checked against an "unknown&…" entry.
        return "unknown";
    }

    /// <summary>
    /// 获取 CPU 架构
    /// </summary>
    /// <returns></returns>
    public static string GetArchitecture()
    {
        // The lowercase names form the middle part of the requirement key built in
        // GetPcSoftwareRequirements; any architecture not listed here maps to "unknown".
        return System.Runtime.InteropServices.RuntimeInformation.OSArchitecture switch
        {
            System.Runtime.InteropServices.Architecture.X64 => "x64",
            System.Runtime.InteropServices.Architecture.X86 => "x86",
            System.Runtime.InteropServices.Architecture.Arm => "arm",
            System.Runtime.InteropServices.Architecture.Arm64 => "arm64",
            System.Runtime.InteropServices.Architecture.LoongArch64 => "loongarch64",
            _ => "unknown"
        };
    }

}
