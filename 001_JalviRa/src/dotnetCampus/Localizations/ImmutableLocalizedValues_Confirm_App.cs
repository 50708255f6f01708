/*
 * Exposes the three Lang.Confirm.App confirmation texts for one provider fixed at construction.
 * Each property read calls the provider's Get with its full key, such as Confirm.App.Remove, and
 * nothing is kept between reads.
 */
#nullable disable

namespace dotnetCampus.Localizations;

using global::System.Diagnostics;
using global::System.ComponentModel;

/// <summary>
/// 包含本地化文本 <c>Lang.Confirm.App.*</c> 的值型类型。
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.Confirm.App.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class ImmutableLocalizedValues_Confirm_App: ILocalizedValues_Confirm_App
{
    private ILocalizedStringProvider _provider;
    public ImmutableLocalizedValues_Confirm_App(ILocalizedStringProvider provider)
    {
        this._provider = provider;
    }
   public ILocalizedStringProvider LocalizedStringProvider => this._provider;
   public LocalizedString SureToRestore => LocalizedStringProvider.Get("Confirm.App.SureToRestore");
   public LocalizedString Remove => LocalizedStringProvider.Get("Confirm.App.Remove");
   public LocalizedString AppCantOpenSoRemove => LocalizedStringProvider.Get("Confirm.App.AppCantOpenSoRemove");
    /// <summary>
    /// Returns only the path prefix, so debugging output names the group rather than any language's
    /// text.
    /// </summary>
    public override string ToString() => "Lang.Confirm.App.";
}
