/*
 * Serves the one SideBarSettings.Desktop text from a provider that can be replaced, and tells
 * listeners when it changes. SetProvider, which the parent SideBarSettings object calls on a
 * provider swap, checks and stores the new provider, then raises PropertyChanged for
 * VelsatecDesktop.
 */
#nullable disable

namespace dotnetCampus.Localizations;

using global::System;
using global::System.ComponentModel;
using global::System.Diagnostics;
using global::System.Threading.Tasks;

/// <summary>
/// 包含本地化文本 <c>Lang.SideBarSettings.Desktop.*</c> 的可更改类型。
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.SideBarSettings.Desktop.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class NotifiableLocalizedValues_SideBarSettings_Desktop: ILocalizedValues_SideBarSettings_Desktop, INotifyPropertyChanged
{
    /// <summary>
    /// The parent builds this object with the parent's own provider, so both start with the same
    /// one.
    /// </summary>
    public NotifiableLocalizedValues_SideBarSettings_Desktop(ILocalizedStringProvider provider)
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

        if (ReferenceEquals(this.LocalizedStringProvider, newProvider))
        {
            return;
        }

        this.LocalizedStringProvider = newProvider;
        // The event is raised after the new provider is stored, so a handler that reads
        // VelsatecDesktop gets the text in the new language.
        this.PropertyChanged?.Invoke(this, new(nameof(this.VelsatecDesktop)));
    }
   public LocalizedString VelsatecDesktop => LocalizedStringProvider.Get0("SideBarSettings.Desktop.VelsatecDesktop");
#pragma warning disable CS0067
    /// <inheritdoc />
    public event PropertyChangedEventHandler PropertyChanged;
#pragma warning restore CS0067
    public override string ToString() => "Lang.SideBarSettings.Desktop.";
}
