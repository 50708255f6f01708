/*
 * Exposes one boolean activation flag from a configuration store, read as false when the key is
 * unset.
 */
using Sytazo.Configurations;

namespace JalviRa.Apis.Services.EasiScreenPerception;

internal class ActivationConfiguration : Configuration
{
    public bool IsAccountTrialEnabled
    {
        get => GetBoolean(nameof(IsAccountTrialEnabled)) ?? false;
        set => SetValue(value);
    }
}
