/*
 * Holds the four Lang.Toast messages, read through a provider that SetProvider can replace while
 * the app runs. Getters query the current provider on each access. SetProvider throws on null and
 * skips the instance already held. Otherwise it switches the provider and raises one
 * PropertyChanged per message, so bound views pick up the new language.
 */
#nullable disable

namespace dotnetCampus.Localizations;

using global::System;
using global::System.ComponentModel;
using global::System.Diagnostics;
using global::System.Text;
using global::System.Threading.Tasks;

/// <summary>
/// 包含本地化文本 <c>Lang.Toast.*</c> 的可更改类型。
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.Toast.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class NotifiableLocalizedValues_Toast: ILocalizedValues_Toast, INotifyPropertyChanged
{
    public NotifiableLocalizedValues_Toast(ILocalizedStringProvider provider)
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
        // Four events cover the four properties; each is raised only after the provider switch, so
        // handlers reading the text get the new provider's value.
        this.PropertyChanged?.Invoke(this, new(nameof(this.UpToTwentyFourMiniAppsMost)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.UpToFifteenMiniAppsMost)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.RestoreDefaultSuccess)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.PinnedThreeAppsMost)));
    }
   /// <summary>
   /// Each message is fetched anew on every read, so no stale copy survives a provider switch.
   /// </summary>
   public LocalizedString UpToTwentyFourMiniAppsMost => LocalizedStringProvider.Get("Toast.UpToTwentyFourMiniAppsMost");
   public LocalizedString UpToFifteenMiniAppsMost => LocalizedStringProvider.Get("Toast.UpToFifteenMiniAppsMost");
   public LocalizedString RestoreDefaultSuccess => LocalizedStringProvider.Get("Toast.RestoreDefaultSuccess");
   public LocalizedString PinnedThreeAppsMost => LocalizedStringProvider.Get("Toast.PinnedThreeAppsMost");
#pragma warning disable CS0067
    /// <inheritdoc />
    public event PropertyChangedEventHandler PropertyChanged;
#pragma warning restore CS0067
    public override string ToString() => "Lang.Toast.";
}
