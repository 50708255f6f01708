/*
 * Holds the four Settings.Startup texts, each fetched from the current provider by its key on
 * every read, and announces them again when the provider is swapped. SetProvider rejects null,
 * ignores the instance it already holds, stores the new one and raises PropertyChanged for each
 * text so bindings fetch the new language.
 */
#nullable disable

namespace dotnetCampus.Localizations;

using global::System;
using global::System.ComponentModel;
using global::System.Diagnostics;
using global::System.Threading.Tasks;

/// <summary>
/// 包含本地化文本 <c>Lang.Settings.Startup.*</c> 的可更改类型。
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.Settings.Startup.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class NotifiableLocalizedValues_Settings_Startup: ILocalizedValues_Settings_Startup, INotifyPropertyChanged
{
    public NotifiableLocalizedValues_Settings_Startup(ILocalizedStringProvider provider)
    {
        this.LocalizedStringProvider = provider;
    }
    /// <summary>
    /// 获取提供本地化文本的提供程序。
    /// </summary>
    public ILocalizedStringProvider LocalizedStringProvider { get; private set; }
    /// <summary>
    /// Nothing in this method awaits, so the ValueTask it returns has already completed when the
    /// call returns.
    /// </summary>
    internal async ValueTask SetProvider(ILocalizedStringProvider newProvider)
    {
        if (newProvider is null)
        {
            throw new ArgumentNullException(nameof(newProvider));
        }

        if (ReferenceEquals(this.LocalizedStringProvider, newProvider))
        {
            return;
        }

        this.LocalizedStringProvider = newProvider;
        // The events go out one at a time, in this order, on the calling thread; with no
        // subscribers the null-conditional call skips them all.
        this.PropertyChanged?.Invoke(this, new(nameof(this.WindowsDesktop)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.FullScreenLauncher)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.DesktopAssistantAutoStartAtBoot)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.DefaultDesktop)));
    }
   /// <summary>
   /// e.g. WindowsDesktop asks Get0 for Settings.Startup.WindowsDesktop; adding a text means adding
   /// both a property like this one and its event in SetProvider.
   /// </summary>
   public LocalizedString WindowsDesktop => LocalizedStringProvider.Get0("Settings.Startup.WindowsDesktop");
   public LocalizedString FullScreenLauncher => LocalizedStringProvider.Get0("Settings.Startup.FullScreenLauncher");
   public LocalizedString DesktopAssistantAutoStartAtBoot => LocalizedStringProvider.Get0("Settings.Startup.DesktopAssistantAutoStartAtBoot");
   public LocalizedString DefaultDesktop => LocalizedStringProvider.Get0("Settings.Startup.DefaultDesktop");
#pragma warning disable CS0067
    /// <inheritdoc />
    public event PropertyChangedEventHandler PropertyChanged;
#pragma warning restore CS0067
    public override string ToString() => "Lang.Settings.Startup.";
}
