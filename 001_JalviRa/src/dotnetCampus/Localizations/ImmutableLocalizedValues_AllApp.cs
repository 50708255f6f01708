/*
 * Exposes the Lang.AllApp texts Title and Back for one provider fixed at construction. Each
 * property read asks the provider's Get for the full key, for example AllApp.Back, and this class
 * keeps no copy of the text.
 */
#nullable disable

namespace dotnetCampus.Localizations;

using global::System.Diagnostics;
using global::System.ComponentModel;

/// <summary>
/// 包含本地化文本 <c>Lang.AllApp.*</c> 的值型类型。
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.AllApp.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class ImmutableLocalizedValues_AllApp: ILocalizedValues_AllApp
{
    private ILocalizedStringProvider _provider;
    public ImmutableLocalizedValues_AllApp(ILocalizedStringProvider provider)
    {
        this._provider = provider;
    }
   public ILocalizedStringProvider LocalizedStringProvider => this._provider;
   public LocalizedString Title => LocalizedStringProvider.Get("AllApp.Title");
   public LocalizedString Back => LocalizedStringProvider.Get("AllApp.Back");
    public override string ToString() => "Lang.AllApp.";
}
