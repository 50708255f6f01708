using JalviRa.Apis.Services.SeewoAI;
using JalviRa.Tests.Sidebar;
using Sytazo.AppHosting.Extensions.DependencyInjection;

namespace JalviRa.Tests.Ai;

internal static class AiDevice
{
    /// <summary>
    /// The AI service of the container once it is connected to the AI device stand-in and knows its agent (it connects
    /// in the background after its creation).
    /// </summary>
    public static async Task<ISeewoAIService> ConnectedServiceAsync()
    {
        var service = Container.Current.EnsureGet<ISeewoAIService>();
        await ProgramOnDisplay.WaitUntilAsync(() => service.CCSAgentInfo is not null, "the AI service found no agent", 20);
        return service;
    }
}
