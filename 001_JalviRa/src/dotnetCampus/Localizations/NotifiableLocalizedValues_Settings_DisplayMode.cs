/*
 * Holds five Lang.Settings.DisplayMode texts, Simple, SidebarMode, Sidebar, General and
 * FloatCompass, for a replaceable provider. The Settings group shares its provider with it and
 * switches it fifth, after Menu and before BottomBar. SetProvider then announces each of the five
 * texts.
 */
#nullable disable

namespace dotnetCampus.Localizations;

using global::System;
using global::System.ComponentModel;
using global::System.Diagnostics;
using global::System.Threading.Tasks;

/// <summary>
/// 包含本地化文本 <c>Lang.Settings.DisplayMode.*</c> 的可更改类型。
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.Settings.DisplayMode.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class NotifiableLocalizedValues_Settings_DisplayMode: ILocalizedValues_Settings_DisplayMode, INotifyPropertyChanged
{
    public NotifiableLocalizedValues_Settings_DisplayMode(ILocalizedStringProvider provider)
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

        // A repeated call with the same instance raises nothing, so bindings are not asked to
        // re-read unchanged text.
        if (ReferenceEquals(this.LocalizedStringProvider, newProvider))
        {
            return;
        }

        // Set before the five events, so each handler that re-reads a text gets it from the new
        // provider.
        this.LocalizedStringProvider = newProvider;
        this.PropertyChanged?.Invoke(this, new(nameof(this.Simple)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.SidebarMode)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.Sidebar)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.General)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.FloatCompass)));
    }
   /// <summary>
   /// Every text is looked up through Get0 on each read, with the key "Settings.DisplayMode." + the
   /// property name, for example "Settings.DisplayMode.Simple".
   /// </summary>
   public LocalizedString Simple => LocalizedStringProvider.Get0("Settings.DisplayMode.Simple");
   public LocalizedString SidebarMode => LocalizedStringProvider.Get0("Settings.DisplayMode.SidebarMode");
   public LocalizedString Sidebar => LocalizedStringProvider.Get0("Settings.DisplayMode.Sidebar");
   public LocalizedString General => LocalizedStringProvider.Get0("Settings.DisplayMode.General");
   public LocalizedString FloatCompass => LocalizedStringProvider.Get0("Settings.DisplayMode.FloatCompass");
#pragma warning disable CS0067
    /// <inheritdoc />
    public event PropertyChangedEventHandler PropertyChanged;
#pragma warning restore CS0067
    /// <summary>
    /// Returns the group path rather than a text.
    /// </summary>
    public override string ToString() => "Lang.Settings.DisplayMode.";
}
