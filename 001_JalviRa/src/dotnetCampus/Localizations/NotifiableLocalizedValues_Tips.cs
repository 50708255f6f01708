/*
 * Holds the Lang.Tips texts Known and Hint, read through a replaceable provider. Each getter asks
 * the current provider on every access. SetProvider checks for null and for the same instance,
 * then switches the provider and raises PropertyChanged for Known and Hint.
 */
#nullable disable

namespace dotnetCampus.Localizations;

using global::System;
using global::System.ComponentModel;
using global::System.Diagnostics;
using global::System.Text;
using global::System.Threading.Tasks;

/// <summary>
/// 包含本地化文本 <c>Lang.Tips.*</c> 的可更改类型。
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.Tips.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class NotifiableLocalizedValues_Tips: ILocalizedValues_Tips, INotifyPropertyChanged
{
    public NotifiableLocalizedValues_Tips(ILocalizedStringProvider provider)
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
        // Both events follow the assignment, so a handler that re-reads either property sees the
        // new language; adding a text here means adding its event too.
        this.PropertyChanged?.Invoke(this, new(nameof(this.Known)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.Hint)));
    }
   /// <summary>
   /// Each key is Tips. plus the property name, for example Tips.Hint.
   /// </summary>
   public LocalizedString Known => LocalizedStringProvider.Get("Tips.Known");
   public LocalizedString Hint => LocalizedStringProvider.Get("Tips.Hint");
#pragma warning disable CS0067
    /// <inheritdoc />
    public event PropertyChangedEventHandler PropertyChanged;
#pragma warning restore CS0067
    public override string ToString() => "Lang.Tips.";
}
