using System.Text.Json.Nodes;
using JalviRa.Apis.Services.SeewoAI.EnvironmentTest;
using JalviRa.Tests.Support;
using JalviRa.Tests.Web;
using Sytazo.AppHosting.Extensions.DependencyInjection;

namespace JalviRa.Tests.Ai;

/// <summary>
/// The environment test of the classroom observation service, with the school binding of the service assistant,
/// the computing device of the AI device stand-in and the version rules the web stand-in publishes. The PC software it
/// checks is in a package database of the test's own (a dpkg-query on PATH that answers 9.0.0).
/// </summary>
[Collection(JalviRaCollection.Name)]
public sealed class EnvironmentTesterTests : IDisposable
{
    private readonly JalviRaFixture _fixture;
    private readonly string _path = Environment.GetEnvironmentVariable("PATH") ?? "";
    private readonly DirectoryInfo _packages = Directory.CreateTempSubdirectory("jalvira-dpkg-");

    public EnvironmentTesterTests(JalviRaFixture fixture)
    {
        _fixture = fixture;
        var dpkgQuery = Path.Combine(_packages.FullName, "dpkg-query");
        File.WriteAllText(dpkgQuery, "#!/bin/sh\nprintf 9.0.0\n");
        File.SetUnixFileMode(dpkgQuery, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
        Environment.SetEnvironmentVariable("PATH", $"{_packages.FullName}:{_path}");
    }

    /// <summary>
    /// The rules: the PC software of this system at 5.0.0, the DF16's software at <paramref name="firmware"/> (its
    /// firmware) and 2.3.0, the webcams at 1.2.0; the stand-in device has 2.3.0, and 1.2.0 on its TC16 and SC16S.
    /// </summary>
    private async Task PublishRulesAsync(string firmware)
    {
        var osId = File.ReadLines("/etc/os-release").Select(l => l.Split('=', 2))
            .First(kv => kv[0].Trim() == "ID")[1].Trim().Trim('"');
        JsonArray Versions(params (string Name, string Version)[] items) =>
            new(items.Select(i => (JsonNode)new JsonObject { ["name"] = i.Name, ["latestVersion"] = i.Version }).ToArray());
        var rules = new JsonObject
        {
            [$"{osId}&{EnvironmentTester.GetArchitecture()}&seewoSoftware"] =
                Versions(("EasiObservation", "5.0.0"), ("SeewoHugo", "5.0.0"), ("Sidebar", "5.0.0"), ("EN", "5.0.0"),
                    ("EasiScreenPerception", "5.0.0")),
            ["df16"] = Versions(("firmware", firmware), ("edulyse-media", "2.3.0"), ("model", "2.3.0"),
                ("iot-client", "2.3.0"), ("monitor", "2.3.0"), ("control-edge-server", "2.3.0")),
        };
        foreach (var webcam in new[] { "tc15", "tc16", "sc12s", "sc16s" })
        {
            rules[webcam] = Versions(("VideoBoard-ISP", "1.2.0"));
        }
        await StandInControl.SendAsync(HttpMethod.Put, _fixture.Web.ProxyAddress, "/_control/analysis/rules", rules);
    }

    private static async Task<(EnvironmentTestResult Result, List<EnvironmentTestStep> Steps)> CheckAsync()
    {
        await AiDevice.ConnectedServiceAsync();
        var steps = new List<EnvironmentTestStep>();
        var result = await Container.Current.EnsureGet<IEnvironmentTester>()
            .CheckClassObservationEnvironment(steps.Add, CancellationToken.None);
        return (result, steps);
    }

    /// <summary>
    /// Everything the stand-ins can give passes; the test class is a call the AI device stand-in does not serve, so
    /// the check ends there with the start call's error (5).
    /// </summary>
    [Fact]
    public async Task WalksItsStepsUpToTheTestClass()
    {
        await PublishRulesAsync(firmware: "2.3.0");

        var (result, steps) = await CheckAsync();

        Assert.Equal(
            [
                EnvironmentTestStep.CheckSchoolBinding, EnvironmentTestStep.CheckPCNetwork,
                EnvironmentTestStep.GetComputingDeviceInfo, EnvironmentTestStep.GetIwbInfo,
                EnvironmentTestStep.GetVersionRequirements, EnvironmentTestStep.CheckPCSoftwareVersion,
                EnvironmentTestStep.CheckComputingDeviceSoftwareVersion, EnvironmentTestStep.CheckComputingDeviceNetwork,
                EnvironmentTestStep.RunTestClass,
            ], steps);
        Assert.Equal((EnvironmentTestResultCode.ExceptionDuringTestClass, (byte)5), (result.Code, result.SubErrorCode));
    }

    /// <summary>
    /// Versions are compared part by part as numbers (2.3.0 is older than 2.10.0); the first software below its rule
    /// ends the check, named in the details.
    /// </summary>
    [Fact]
    public async Task StopsAtTheFirstComputingDeviceSoftwareBelowItsRule()
    {
        await PublishRulesAsync(firmware: "2.10.0");

        var (result, steps) = await CheckAsync();

        Assert.Equal(EnvironmentTestStep.CheckComputingDeviceSoftwareVersion, steps.Last());
        Assert.Equal(EnvironmentTestResultCode.ComputingDeviceSoftwareVersionTooLow, result.Code);
        Assert.Equal(["firmware检测未通过"], result.ErrorDetails);
    }

    /// <summary>
    /// The AI teaching check asks this system only for the PC software it has (no camera software on Linux) and goes
    /// on to the computing device.
    /// </summary>
    [Fact]
    public async Task TheAiTeachingCheckPassesThePcSoftwareOfThisSystem()
    {
        await PublishRulesAsync(firmware: "2.3.0");
        await AiDevice.ConnectedServiceAsync();

        var steps = new List<EnvironmentTestStep>();
        await Container.Current.EnsureGet<IEnvironmentTester>().CheckAITeachingEnvironment(steps.Add, CancellationToken.None);

        Assert.Contains(EnvironmentTestStep.CheckComputingDeviceSoftwareVersion, steps);
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("PATH", _path);
        _packages.Delete(true);
    }
}
