/*
 * Exposes the eleven Settings.Menu texts as properties that ask the current provider for their
 * text on every read, and lets that provider be replaced while the program runs. SetProvider swaps
 * the provider and then raises PropertyChanged once for each text property, so anything bound
 * through INotifyPropertyChanged reads the texts again and gets the new language. No text is
 * cached here. The provider is the only state, and any read made after the swap sees the new one.
 */
#nullable disable

namespace dotnetCampus.Localizations;

using global::System;
using global::System.ComponentModel;
using global::System.Diagnostics;
using global::System.Threading.Tasks;

/// <summary>
/// 包含本地化文本 <c>Lang.Settings.Menu.*</c> 的可更改类型。
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.Settings.Menu.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class NotifiableLocalizedValues_Settings_Menu: ILocalizedValues_Settings_Menu, INotifyPropertyChanged
{
    /// <summary>
    /// The provider is stored without a null check; if it is null, reading any text property throws
    /// NullReferenceException until SetProvider supplies a provider.
    /// </summary>
    public NotifiableLocalizedValues_Settings_Menu(ILocalizedStringProvider provider)
    {
        this.LocalizedStringProvider = provider;
    }
    /// <summary>
    /// 获取提供本地化文本的提供程序。
    /// </summary>
    public ILocalizedStringProvider LocalizedStringProvider { get; private set; }
    internal async ValueTask SetProvider(ILocalizedStringProvider newProvider)
    {
        if (newProvider is null)
        {
            throw new ArgumentNullException(nameof(newProvider));
        }

        // Only the same instance counts as unchanged: a different provider object for the same
        // language still replaces this one and raises all the events.
        if (ReferenceEquals(this.LocalizedStringProvider, newProvider))
        {
            return;
        }

        // The provider is replaced before any event is raised, so a handler that reads a property
        // already gets the new text.
        this.LocalizedStringProvider = newProvider;
        this.PropertyChanged?.Invoke(this, new(nameof(this.Wallpaper)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.Update)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.Tools)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.System)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.Startup)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.Sidebar)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.DisplayMode)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.DesktopAssistant)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.BottomBar)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.Apps)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.About)));
    }
   /// <summary>
   /// The key is the group path without the Lang prefix, e.g. Wallpaper looks up
   /// Settings.Menu.Wallpaper.
   /// </summary>
   public LocalizedString Wallpaper => LocalizedStringProvider.Get0("Settings.Menu.Wallpaper");
   public LocalizedString Update => LocalizedStringProvider.Get0("Settings.Menu.Update");
   public LocalizedString Tools => LocalizedStringProvider.Get0("Settings.Menu.Tools");
   public LocalizedString System => LocalizedStringProvider.Get0("Settings.Menu.System");
   public LocalizedString Startup => LocalizedStringProvider.Get0("Settings.Menu.Startup");
   public LocalizedString Sidebar => LocalizedStringProvider.Get0("Settings.Menu.Sidebar");
   public LocalizedString DisplayMode => LocalizedStringProvider.Get0("Settings.Menu.DisplayMode");
   public LocalizedString DesktopAssistant => LocalizedStringProvider.Get0("Settings.Menu.DesktopAssistant");
   public LocalizedString BottomBar => LocalizedStringProvider.Get0("Settings.Menu.BottomBar");
   public LocalizedString Apps => LocalizedStringProvider.Get0("Settings.Menu.Apps");
   public LocalizedString About => LocalizedStringProvider.Get0("Settings.Menu.About");
#pragma warning disable CS0067
    /// <inheritdoc />
    public event PropertyChangedEventHandler PropertyChanged;
#pragma warning restore CS0067
    public override string ToString() => "Lang.Settings.Menu.";
}
