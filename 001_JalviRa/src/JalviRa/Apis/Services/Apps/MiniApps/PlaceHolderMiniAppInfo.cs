/*
 * A placeholder mini app: opening it does nothing and completes immediately.
 */
namespace JalviRa.Apis.Services.Apps.MiniApps;

/// <summary>
/// 占位小工具应用的相关信息
/// </summary>
public record PlaceHolderMiniAppInfo : MiniAppInfo
{
    public override Task OpenAsync(MiniAppInfoOpeningContext context)
    {
        return Task.CompletedTask;
    }
}
