/*
 * Exposes the two Lang.Activation.GuidanceTip2 texts for the provider the Activation group hands
 * in. Each read of Title or Content calls Get with the full dotted key, so the value comes back
 * from the provider every time.
 */
#nullable disable

namespace dotnetCampus.Localizations;

using global::System.Diagnostics;
using global::System.ComponentModel;

/// <summary>
/// 包含本地化文本 <c>Lang.Activation.GuidanceTip2.*</c> 的值型类型。
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.Activation.GuidanceTip2.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class ImmutableLocalizedValues_Activation_GuidanceTip2: ILocalizedValues_Activation_GuidanceTip2
{
    private ILocalizedStringProvider _provider;
    public ImmutableLocalizedValues_Activation_GuidanceTip2(ILocalizedStringProvider provider)
    {
        this._provider = provider;
    }
   public ILocalizedStringProvider LocalizedStringProvider => this._provider;
   /// <summary>
   /// The keys carry the GuidanceTip2 segment, which keeps these two texts apart from
   /// GuidanceTip1's.
   /// </summary>
   public LocalizedString Title => LocalizedStringProvider.Get("Activation.GuidanceTip2.Title");
   public LocalizedString Content => LocalizedStringProvider.Get("Activation.GuidanceTip2.Content");
    public override string ToString() => "Lang.Activation.GuidanceTip2.";
}
