/*
 * Holds the Lang.EasiNote5 texts VersionLow and NotFound and lets their provider be replaced
 * later. Getters read through the current provider on each access. SetProvider swaps the provider
 * and then raises PropertyChanged by property name, so bindings fetch the new-language text.
 */
#nullable disable

namespace dotnetCampus.Localizations;

using global::System;
using global::System.ComponentModel;
using global::System.Diagnostics;
using global::System.Text;
using global::System.Threading.Tasks;

/// <summary>
/// 包含本地化文本 <c>Lang.EasiNote5.*</c> 的可更改类型。
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.EasiNote5.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class NotifiableLocalizedValues_EasiNote5: ILocalizedValues_EasiNote5, INotifyPropertyChanged
{
    public NotifiableLocalizedValues_EasiNote5(ILocalizedStringProvider provider)
    {
        this.LocalizedStringProvider = provider;
    }
    /// <summary>
    /// 获取提供本地化文本的提供程序。
    /// </summary>
    public ILocalizedStringProvider LocalizedStringProvider { get; private set; }
    /// <summary>
    /// Null throws before any change; the same provider instance returns with no events raised.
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
        // Events go out only after the assignment above, so a handler reading VersionLow already
        // gets the new provider's text; raising them first would hand back the old language.
        this.PropertyChanged?.Invoke(this, new(nameof(this.VersionLow)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.NotFound)));
    }
   public LocalizedString VersionLow => LocalizedStringProvider.Get("EasiNote5.VersionLow");
   public LocalizedString NotFound => LocalizedStringProvider.Get("EasiNote5.NotFound");
#pragma warning disable CS0067
    /// <inheritdoc />
    public event PropertyChangedEventHandler PropertyChanged;
#pragma warning restore CS0067
    public override string ToString() => "Lang.EasiNote5.";
}
