using System.Text.Json.Nodes;
using JalviRa.Apis.Services.SeewoAI;
using JalviRa.Hosts;
using JalviRa.Tests.Sidebar;
using JalviRa.Tests.Support;
using JalviRa.UI.Settings.ViewModels;

namespace JalviRa.Tests.Ai;

/// <summary>
/// The AI services' activation check and the computing device behind it, through the AI service of the container and the
/// AI device stand-in.
/// </summary>
[Collection(JalviRaCollection.Name)]
public class SeewoAIServiceTests(JalviRaFixture fixture)
{
    [Fact]
    public async Task NoServiceIsActivatedAndAnActivationCodeIsRefused()
    {
        var service = await AiDevice.ConnectedServiceAsync();

        var status = await service.GetActivateStatus(ActivateItem.ClassObservationKey);
        Assert.False(status.Activated);
        Assert.Null(status.ActivationInfo);

        var result = await service.Activate(ActivateItem.ClassObservationKey, "ABCDE12345FGHIJ67890");
        // ActivatingView counts only an active licence as success, else shows "激活失败。（错误代码：{ErrorCode}-{Message}）".
        Assert.False(result.Data?.ActivationInfo?.IsActive() is true);
        Assert.Equal(40002, result.ErrorCode);
        Assert.Contains("ABCDE12345FGHIJ67890", result.Message);
    }

    /// <summary>
    /// The device type and serial come from the agent's name and properties; when the agent goes, only the agent is
    /// dropped, and no computing device is found any more.
    /// </summary>
    [Fact]
    public async Task TheDeviceIsKnownByItsAgentAndAnAgentGoneLeavesNoComputingDevice()
    {
        var service = await AiDevice.ConnectedServiceAsync();
        Assert.Equal((AIDeviceType.DF16, "DF16SI0000001"), (service.AIDeviceType, service.AIDeviceSN));
        Assert.True(await service.CheckHasComputingDeviceAsync());

        var agent = HostContext.Load().Device["ai"]!["agent"]!.AsObject();
        fixture.Ai.SetAgent(null);
        try
        {
            await ProgramOnDisplay.WaitUntilAsync(() => service.CCSAgentInfo is null, "the agent did not go", 20);
            Assert.Equal(AIDeviceType.DF16, service.AIDeviceType);
            Assert.Null(await service.GetComputingDeviceInfo());
            Assert.False(await service.CheckHasComputingDeviceAsync());
        }
        finally
        {
            fixture.Ai.SetAgent((JsonObject)agent.DeepClone());
            await ProgramOnDisplay.WaitUntilAsync(() => service.CCSAgentInfo is not null, "the agent did not come back", 20);
        }
    }
}
