/*
 * Exposes the Lang.Abroad texts as read-only properties bound to one provider fixed at
 * construction. Each read of Title calls the provider's Get with the full key Abroad.Title, so
 * nothing is stored in this class.
 */
#nullable disable

namespace dotnetCampus.Localizations;

using global::System.Diagnostics;
using global::System.ComponentModel;

/// <summary>
/// 包含本地化文本 <c>Lang.Abroad.*</c> 的值型类型。
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.Abroad.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class ImmutableLocalizedValues_Abroad: ILocalizedValues_Abroad
{
    private ILocalizedStringProvider _provider;
    public ImmutableLocalizedValues_Abroad(ILocalizedStringProvider provider)
    {
        this._provider = provider;
    }
   public ILocalizedStringProvider LocalizedStringProvider => this._provider;
   public LocalizedString Title => LocalizedStringProvider.Get("Abroad.Title");
    public override string ToString() => "Lang.Abroad.";
}
