/*
 * Holds the one Lang.MultiScreen text, read through a provider that can be swapped at run time.
 * The getter asks the current provider on each read. After its null and same-instance checks,
 * SetProvider switches the provider and raises PropertyChanged so bindings re-read the text.
 */
#nullable disable

namespace dotnetCampus.Localizations;

using global::System;
using global::System.ComponentModel;
using global::System.Diagnostics;
using global::System.Text;
using global::System.Threading.Tasks;

/// <summary>
/// 包含本地化文本 <c>Lang.MultiScreen.*</c> 的可更改类型。
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.MultiScreen.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class NotifiableLocalizedValues_MultiScreen: ILocalizedValues_MultiScreen, INotifyPropertyChanged
{
    public NotifiableLocalizedValues_MultiScreen(ILocalizedStringProvider provider)
    {
        this.LocalizedStringProvider = provider;
    }
    /// <summary>
    /// 获取提供本地化文本的提供程序。
    /// </summary>
    public ILocalizedStringProvider LocalizedStringProvider { get; private set; }
    /// <summary>
    /// The root's SetProvider calls this with the same instance it passes to every other group.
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
        // Raised after the switch, so handlers reading the property get the new language's text.
        this.PropertyChanged?.Invoke(this, new(nameof(this.OnlyOneScreenPleasePluginMoreScreen)));
    }
   public LocalizedString OnlyOneScreenPleasePluginMoreScreen => LocalizedStringProvider.Get("MultiScreen.OnlyOneScreenPleasePluginMoreScreen");
#pragma warning disable CS0067
    /// <inheritdoc />
    public event PropertyChangedEventHandler PropertyChanged;
#pragma warning restore CS0067
    public override string ToString() => "Lang.MultiScreen.";
}
