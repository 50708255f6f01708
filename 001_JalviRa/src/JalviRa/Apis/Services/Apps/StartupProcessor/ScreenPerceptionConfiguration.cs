/*
 * Persisted flag that makes the screen perception handler launch offline.
 */
using Sytazo.Configurations;

namespace JalviRa.Apis.Services.Apps.StartupProcessor;

public class ScreenPerceptionConfiguration : Configuration
{
    public bool IsUseOfflineMode
    {
        // A missing stored value reads as false.
        get => GetBoolean() ?? default;
        set => SetValue(value);
    }
}
