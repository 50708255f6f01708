/*
 * Holds the RestoreDefault, PinnedApps and AllApps texts of Lang.Settings.Apps. The Settings group
 * shares its provider with it and calls SetProvider on it during a switch, seventh of its eight
 * groups.
 */
#nullable disable

namespace dotnetCampus.Localizations;

using global::System;
using global::System.ComponentModel;
using global::System.Diagnostics;
using global::System.Threading.Tasks;

/// <summary>
/// 包含本地化文本 <c>Lang.Settings.Apps.*</c> 的可更改类型。
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.Settings.Apps.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class NotifiableLocalizedValues_Settings_Apps: ILocalizedValues_Settings_Apps, INotifyPropertyChanged
{
    public NotifiableLocalizedValues_Settings_Apps(ILocalizedStringProvider provider)
    {
        this.LocalizedStringProvider = provider;
    }
    /// <summary>
    /// 获取提供本地化文本的提供程序。
    /// </summary>
    public ILocalizedStringProvider LocalizedStringProvider { get; private set; }
    /// <summary>
    /// Rejects null and ignores the current instance; otherwise it swaps the provider and announces
    /// all three texts.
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
        // One event per text; a text property without a line here would not refresh after a
        // switch.
        this.PropertyChanged?.Invoke(this, new(nameof(this.RestoreDefault)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.PinnedApps)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.AllApps)));
    }
   public LocalizedString RestoreDefault => LocalizedStringProvider.Get0("Settings.Apps.RestoreDefault");
   public LocalizedString PinnedApps => LocalizedStringProvider.Get0("Settings.Apps.PinnedApps");
   /// <summary>
   /// Fetched through Get0 with the key "Settings.Apps.AllApps" each time it is read.
   /// </summary>
   public LocalizedString AllApps => LocalizedStringProvider.Get0("Settings.Apps.AllApps");
#pragma warning disable CS0067
    /// <inheritdoc />
    public event PropertyChangedEventHandler PropertyChanged;
#pragma warning restore CS0067
    public override string ToString() => "Lang.Settings.Apps.";
}
