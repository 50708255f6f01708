/*
 * Exposes the Lang.Activation texts and two nested groups, all bound to one provider given at
 * construction. Text properties call the provider's Get with their full dotted key on every read.
 * The nested groups are built once and reuse that same provider.
 */
#nullable disable

namespace dotnetCampus.Localizations;

using global::System.Diagnostics;
using global::System.ComponentModel;

/// <summary>
/// 包含本地化文本 <c>Lang.Activation.*</c> 的值型类型。
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.Activation.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class ImmutableLocalizedValues_Activation: ILocalizedValues_Activation
{
    private ILocalizedStringProvider _provider;
    public ImmutableLocalizedValues_Activation(ILocalizedStringProvider provider)
    {
        this._provider = provider;
        // Both children get this same provider, so the whole Activation subtree reads one language
        // and stays fixed for this instance's life.
        this.GuidanceTip2 = new ImmutableLocalizedValues_Activation_GuidanceTip2(this._provider);
        this.GuidanceTip1 = new ImmutableLocalizedValues_Activation_GuidanceTip1(this._provider);
    }
   public ILocalizedStringProvider LocalizedStringProvider => this._provider;
   public LocalizedString Title => LocalizedStringProvider.Get("Activation.Title");
   public LocalizedString Thanks => LocalizedStringProvider.Get("Activation.Thanks");
   public ILocalizedValues_Activation_GuidanceTip2 GuidanceTip2 { get; }
   public ILocalizedValues_Activation_GuidanceTip1 GuidanceTip1 { get; }
   public LocalizedString Guidance => LocalizedStringProvider.Get("Activation.Guidance");
   public LocalizedString Feedback => LocalizedStringProvider.Get("Activation.Feedback");
    public override string ToString() => "Lang.Activation.";
}
