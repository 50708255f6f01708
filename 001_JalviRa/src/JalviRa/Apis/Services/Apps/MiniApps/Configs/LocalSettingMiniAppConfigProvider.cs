/*
 * Keeps the mini-app list only in MiniAppsConfiguration, with
 * MiniAppsConstValues.DefaultMiniAppIds as the fallback, and never contacts UDI. The first
 * GetMiniAppsConfigAsync call on uninitialized settings writes the defaults into storage. Updates
 * raise the event with NeedSync false, and restoring is not supported.
 */
using System;
using System.Collections.Immutable;
using System.Linq;
using System.Threading.Tasks;

namespace JalviRa.Apis.Services.Apps.MiniApps.Configs;

internal class LocalSettingMiniAppConfigProvider : IMiniAppConfigProvider
{
    /// <inheritdoc />
    public event EventHandler<MiniAppConfigUpdatedEventArgs>? MiniAppConfigUpdated;

    /// <inheritdoc />
    public Task<ImmutableArray<UdiMiniAppInfo>?> GetMiniAppsConfigAsync()
    {
        MiniAppsConfiguration configuration = Esb.AppConfigurator.Of<MiniAppsConfiguration>();
        // A null or false flag counts as uninitialized. The defaults are persisted so that later
        // reads return the stored list.
        if (configuration.Initialize != true)
        {
            configuration.ConfigTools = MiniAppsConstValues.DefaultMiniAppIds;
            configuration.Initialize = true;
            return Task.FromResult<ImmutableArray<UdiMiniAppInfo>?>(MiniAppsConstValues.DefaultMiniAppIds.ToUdiMiniAppInfos());
        }

        // The ConfigTools getter has already removed the placeholder ID and any duplicates.
        return Task.FromResult<ImmutableArray<UdiMiniAppInfo>?>(configuration.ConfigTools.ToImmutableArray().ToUdiMiniAppInfos());
    }

    /// <inheritdoc />
    public ImmutableArray<string>? GetCurrentMiniAppsConfig()
    {
        MiniAppsConfiguration configuration = Esb.AppConfigurator.Of<MiniAppsConfiguration>();
        // Unlike GetMiniAppsConfigAsync, this read does not write the defaults into settings.
        return configuration.Initialize == true
            ? [.. configuration.ConfigTools.ToList()]
            : MiniAppsConstValues.DefaultMiniAppIds;
    }

    /// <inheritdoc />
    public void UpdateMiniAppsConfig(ImmutableArray<string> miniAppIds)
    {
        // Raised without NeedSync, and Initialize is marked here.
        MiniAppConfigUpdated?.Invoke(this, new MiniAppConfigUpdatedEventArgs(miniAppIds.ToUdiMiniAppInfos()));
        MiniAppsConfiguration configuration = Esb.AppConfigurator.Of<MiniAppsConfiguration>();
        configuration.ConfigTools = miniAppIds;
        configuration.Initialize = true;
    }

    /// <inheritdoc />
    public Task RestoreMiniAppsConfigAsync()
    {
        // The exception is thrown synchronously when the method is called, not placed in the
        // returned task.
        throw new NotSupportedException("RestoreMiniAppsConfig is not supported in LocalSettingMiniAppConfigProvider.");
    }
}
