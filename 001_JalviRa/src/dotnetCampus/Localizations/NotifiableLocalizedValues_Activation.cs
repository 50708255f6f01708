/*
 * Holds the Lang.Activation texts and owns its two tip groups, all on one shared provider. The
 * constructor hands the same provider to GuidanceTip2 and GuidanceTip1. SetProvider later replaces
 * it here, raises PropertyChanged for Title, Thanks, Guidance and Feedback, then switches each tip
 * group in turn, so every level reads from the same provider. Texts are fetched from the current
 * provider on each read.
 */
#nullable disable

namespace dotnetCampus.Localizations;

using global::System;
using global::System.ComponentModel;
using global::System.Diagnostics;
using global::System.Threading.Tasks;

/// <summary>
/// 包含本地化文本 <c>Lang.Activation.*</c> 的可更改类型。
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.Activation.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class NotifiableLocalizedValues_Activation: ILocalizedValues_Activation, INotifyPropertyChanged
{
    public NotifiableLocalizedValues_Activation(ILocalizedStringProvider provider)
    {
        this.LocalizedStringProvider = provider;
        this.GuidanceTip2 = new NotifiableLocalizedValues_Activation_GuidanceTip2(provider);
        this.GuidanceTip1 = new NotifiableLocalizedValues_Activation_GuidanceTip1(provider);
    }
    /// <summary>
    /// 获取提供本地化文本的提供程序。
    /// </summary>
    public ILocalizedStringProvider LocalizedStringProvider { get; private set; }
    /// <summary>
    /// The texts of this group are announced first, then each nested group switches and announces
    /// its own.
    /// </summary>
    internal async ValueTask SetProvider(ILocalizedStringProvider newProvider)
    {
        // Because the method is async, this exception is stored in the returned ValueTask and
        // surfaces when the caller awaits it; no provider is changed.
        if (newProvider is null)
        {
            throw new ArgumentNullException(nameof(newProvider));
        }

        // An unchanged provider returns before the tip groups are visited. This holds only because
        // the tip groups were given this same provider.
        if (ReferenceEquals(this.LocalizedStringProvider, newProvider))
        {
            return;
        }

        this.LocalizedStringProvider = newProvider;
        this.PropertyChanged?.Invoke(this, new(nameof(this.Title)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.Thanks)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.Guidance)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.Feedback)));
        // The casts hold because the constructor always creates these concrete types and the
        // properties have no setter. GuidanceTip2 finishes its events before GuidanceTip1 starts.
        await ((NotifiableLocalizedValues_Activation_GuidanceTip2) this.GuidanceTip2).SetProvider(newProvider);
        await ((NotifiableLocalizedValues_Activation_GuidanceTip1) this.GuidanceTip1).SetProvider(newProvider);
    }
   public LocalizedString Title => LocalizedStringProvider.Get("Activation.Title");
   public LocalizedString Thanks => LocalizedStringProvider.Get("Activation.Thanks");
   public LocalizedString Guidance => LocalizedStringProvider.Get("Activation.Guidance");
   public LocalizedString Feedback => LocalizedStringProvider.Get("Activation.Feedback");
   public ILocalizedValues_Activation_GuidanceTip2 GuidanceTip2 { get; }
   public ILocalizedValues_Activation_GuidanceTip1 GuidanceTip1 { get; }
#pragma warning disable CS0067
    /// <inheritdoc />
    public event PropertyChangedEventHandler PropertyChanged;
#pragma warning restore CS0067
    public override string ToString() => "Lang.Activation.";
}
