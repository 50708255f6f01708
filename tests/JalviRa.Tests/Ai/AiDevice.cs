using JalviRa.Apis.Services.SeewoAI;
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
        await UntilAsync(() => service.CCSAgentInfo is not null);
        return service;
    }

    public static async Task UntilAsync(Func<bool> condition, int seconds = 20)
    {
        var deadline = DateTime.UtcNow.AddSeconds(seconds);
        while (!condition())
        {
            Assert.True(DateTime.UtcNow < deadline, "The condition did not come true in time.");
            await Task.Delay(100);
        }
    }
}
