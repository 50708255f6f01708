/*
 * Holds the two Lang.Activation.GuidanceTip1 texts. The Activation group creates it with its own
 * provider and calls SetProvider to keep it in step, after which Title and Content are announced
 * as changed.
 */
#nullable disable

namespace dotnetCampus.Localizations;

using global::System;
using global::System.ComponentModel;
using global::System.Diagnostics;
using global::System.Threading.Tasks;

/// <summary>
/// 包含本地化文本 <c>Lang.Activation.GuidanceTip1.*</c> 的可更改类型。
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.Activation.GuidanceTip1.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class NotifiableLocalizedValues_Activation_GuidanceTip1: ILocalizedValues_Activation_GuidanceTip1, INotifyPropertyChanged
{
    public NotifiableLocalizedValues_Activation_GuidanceTip1(ILocalizedStringProvider provider)
    {
        this.LocalizedStringProvider = provider;
    }
    /// <summary>
    /// 获取提供本地化文本的提供程序。
    /// </summary>
    public ILocalizedStringProvider LocalizedStringProvider { get; private set; }
    /// <summary>
    /// Nothing here awaits, so the returned ValueTask is already complete when control returns. Any
    /// exception thrown inside, including from the null check, is carried in it.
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

        // If a PropertyChanged handler throws, the provider stays replaced and Content is not
        // announced.
        this.LocalizedStringProvider = newProvider;
        this.PropertyChanged?.Invoke(this, new(nameof(this.Title)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.Content)));
    }
   public LocalizedString Title => LocalizedStringProvider.Get("Activation.GuidanceTip1.Title");
   /// <summary>
   /// Content's key is "Activation.GuidanceTip1." + "Content".
   /// </summary>
   public LocalizedString Content => LocalizedStringProvider.Get("Activation.GuidanceTip1.Content");
#pragma warning disable CS0067
    /// <inheritdoc />
    public event PropertyChangedEventHandler PropertyChanged;
#pragma warning restore CS0067
    public override string ToString() => "Lang.Activation.GuidanceTip1.";
}
