/*
 * Holds the WindowsEntry and AllAppsEntry texts of Lang.Settings.BottomBar for a replaceable
 * provider; the Settings group switches it just before Apps.
 */
#nullable disable

namespace dotnetCampus.Localizations;

using global::System;
using global::System.ComponentModel;
using global::System.Diagnostics;
using global::System.Threading.Tasks;

/// <summary>
/// 包含本地化文本 <c>Lang.Settings.BottomBar.*</c> 的可更改类型。
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.Settings.BottomBar.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class NotifiableLocalizedValues_Settings_BottomBar: ILocalizedValues_Settings_BottomBar, INotifyPropertyChanged
{
    /// <summary>
    /// The Settings constructor passes its own provider here, so this group starts in step with its
    /// parent.
    /// </summary>
    public NotifiableLocalizedValues_Settings_BottomBar(ILocalizedStringProvider provider)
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
            // Thrown inside an async method, so it reaches the caller through the returned
            // ValueTask.
            throw new ArgumentNullException(nameof(newProvider));
        }

        if (ReferenceEquals(this.LocalizedStringProvider, newProvider))
        {
            return;
        }

        this.LocalizedStringProvider = newProvider;
        // The events follow the stored provider, so handlers re-read from the new one. If a
        // handler throws, AllAppsEntry is not announced.
        this.PropertyChanged?.Invoke(this, new(nameof(this.WindowsEntry)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.AllAppsEntry)));
    }
   public LocalizedString WindowsEntry => LocalizedStringProvider.Get0("Settings.BottomBar.WindowsEntry");
   /// <summary>
   /// The key is "Settings.BottomBar." + "AllAppsEntry", read through Get0 on each access.
   /// </summary>
   public LocalizedString AllAppsEntry => LocalizedStringProvider.Get0("Settings.BottomBar.AllAppsEntry");
#pragma warning disable CS0067
    /// <inheritdoc />
    public event PropertyChangedEventHandler PropertyChanged;
#pragma warning restore CS0067
    public override string ToString() => "Lang.Settings.BottomBar.";
}
