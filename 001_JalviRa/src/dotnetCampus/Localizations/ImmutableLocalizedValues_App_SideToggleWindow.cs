/*
 * Exposes the single Lang.App.SideToggleWindow text, Title, for the provider passed down by the
 * App group. Each read of Title calls Get with the key App.SideToggleWindow.Title, so the value
 * comes from that provider on every read.
 */
#nullable disable

namespace dotnetCampus.Localizations;

using global::System.Diagnostics;
using global::System.ComponentModel;

/// <summary>
/// 包含本地化文本 <c>Lang.App.SideToggleWindow.*</c> 的值型类型。
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.App.SideToggleWindow.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class ImmutableLocalizedValues_App_SideToggleWindow: ILocalizedValues_App_SideToggleWindow
{
    private ILocalizedStringProvider _provider;
    public ImmutableLocalizedValues_App_SideToggleWindow(ILocalizedStringProvider provider)
    {
        this._provider = provider;
    }
   public ILocalizedStringProvider LocalizedStringProvider => this._provider;
   public LocalizedString Title => LocalizedStringProvider.Get("App.SideToggleWindow.Title");
    public override string ToString() => "Lang.App.SideToggleWindow.";
}
