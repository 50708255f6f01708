/*
 * Holds the single Lang.HalfScreen text, EnvironmentErrorCannotHalfScreen, read through a
 * replaceable provider. The getter queries the current provider on each read. SetProvider swaps
 * the provider and raises one PropertyChanged for that property, so a bound view shows the new
 * language.
 */
#nullable disable

namespace dotnetCampus.Localizations;

using global::System;
using global::System.ComponentModel;
using global::System.Diagnostics;
using global::System.Text;
using global::System.Threading.Tasks;

/// <summary>
/// 包含本地化文本 <c>Lang.HalfScreen.*</c> 的可更改类型。
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.HalfScreen.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class NotifiableLocalizedValues_HalfScreen: ILocalizedValues_HalfScreen, INotifyPropertyChanged
{
    public NotifiableLocalizedValues_HalfScreen(ILocalizedStringProvider provider)
    {
        this.LocalizedStringProvider = provider;
    }
    /// <summary>
    /// 获取提供本地化文本的提供程序。
    /// </summary>
    public ILocalizedStringProvider LocalizedStringProvider { get; private set; }
    /// <summary>
    /// Does nothing for the instance already held and throws for null, leaving the old provider in
    /// place.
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
        // With no handlers attached, the null-conditional call skips the event, yet the new
        // provider still takes effect on the next read.
        this.PropertyChanged?.Invoke(this, new(nameof(this.EnvironmentErrorCannotHalfScreen)));
    }
   public LocalizedString EnvironmentErrorCannotHalfScreen => LocalizedStringProvider.Get("HalfScreen.EnvironmentErrorCannotHalfScreen");
#pragma warning disable CS0067
    /// <inheritdoc />
    public event PropertyChangedEventHandler PropertyChanged;
#pragma warning restore CS0067
    public override string ToString() => "Lang.HalfScreen.";
}
