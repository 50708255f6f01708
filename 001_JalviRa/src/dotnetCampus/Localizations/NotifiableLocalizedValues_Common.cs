/*
 * Holds the single Lang.Common text, Cancel, for a replaceable provider. SetProvider swaps the
 * provider and announces Cancel, so bindings fetch it again from the new one.
 */
#nullable disable

namespace dotnetCampus.Localizations;

using global::System;
using global::System.ComponentModel;
using global::System.Diagnostics;
using global::System.Threading.Tasks;

/// <summary>
/// 包含本地化文本 <c>Lang.Common.*</c> 的可更改类型。
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.Common.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class NotifiableLocalizedValues_Common: ILocalizedValues_Common, INotifyPropertyChanged
{
    /// <summary>
    /// Only SetProvider rejects null; the constructor stores whatever it is given.
    /// </summary>
    public NotifiableLocalizedValues_Common(ILocalizedStringProvider provider)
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

        // The check is by reference, so a different provider object for the same language still
        // counts as a change and raises the event.
        if (ReferenceEquals(this.LocalizedStringProvider, newProvider))
        {
            return;
        }

        this.LocalizedStringProvider = newProvider;
        this.PropertyChanged?.Invoke(this, new(nameof(this.Cancel)));
    }
   public LocalizedString Cancel => LocalizedStringProvider.Get("Common.Cancel");
#pragma warning disable CS0067
    /// <inheritdoc />
    public event PropertyChangedEventHandler PropertyChanged;
#pragma warning restore CS0067
    public override string ToString() => "Lang.Common.";
}
