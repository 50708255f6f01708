/*
 * Event payload with the new mini-app list and a NeedSync flag. The flag defaults to false; in
 * these providers only the Generation7-aware update and restore paths pass true.
 */
using System;
using System.Collections.Immutable;
using Sytazo.Udi;

namespace JalviRa.Apis.Services.Apps.MiniApps.Configs;

public class MiniAppConfigUpdatedEventArgs : EventArgs
{
    public MiniAppConfigUpdatedEventArgs(ImmutableArray<UdiMiniAppInfo> miniAppInfos, bool needSync = false)
    {
        MiniAppInfos = miniAppInfos;
        NeedSync = needSync;
    }

    public ImmutableArray<UdiMiniAppInfo> MiniAppInfos { get; }

    //为true则通知udi
    public bool NeedSync { get; }
}
