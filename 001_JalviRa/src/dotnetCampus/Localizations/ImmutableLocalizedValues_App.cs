/*
 * Exposes the Lang.App texts Title and Name plus the nested SideToggleWindow group, all reading
 * from the one provider given at construction. Text properties query Get on each read, while the
 * nested group is built once.
 */
#nullable disable

namespace dotnetCampus.Localizations;

using global::System.Diagnostics;
using global::System.ComponentModel;

/// <summary>
/// 包含本地化文本 <c>Lang.App.*</c> 的值型类型。
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.App.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class ImmutableLocalizedValues_App: ILocalizedValues_App
{
    private ILocalizedStringProvider _provider;
    public ImmutableLocalizedValues_App(ILocalizedStringProvider provider)
    {
        this._provider = provider;
        // The nested group receives this same provider, so Lang.App.SideToggleWindow.Title follows
        // the same language as Lang.App.Title.
        this.SideToggleWindow = new ImmutableLocalizedValues_App_SideToggleWindow(this._provider);
    }
   public ILocalizedStringProvider LocalizedStringProvider => this._provider;
   public LocalizedString Title => LocalizedStringProvider.Get("App.Title");
   public ILocalizedValues_App_SideToggleWindow SideToggleWindow { get; }
   public LocalizedString Name => LocalizedStringProvider.Get("App.Name");
    public override string ToString() => "Lang.App.";
}
