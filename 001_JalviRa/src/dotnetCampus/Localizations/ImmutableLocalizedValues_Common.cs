#nullable disable

namespace dotnetCampus.Localizations;

using global::System.Diagnostics;
using global::System.ComponentModel;

/// <summary>
/// 包含本地化文本 <c>Lang.Common.*</c> 的值型类型。
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.Common.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class ImmutableLocalizedValues_Common: ILocalizedValues_Common
{
    /// <summary>
    /// The provider is fixed at construction. Cancel looks up "Common.Cancel" on every read, and the
    /// value is never cached or change-notified.
    /// </summary>
    private ILocalizedStringProvider _provider;
    public ImmutableLocalizedValues_Common(ILocalizedStringProvider provider)
    {
        this._provider = provider;
    }
   public ILocalizedStringProvider LocalizedStringProvider => this._provider;
   public LocalizedString Cancel => LocalizedStringProvider.Get("Common.Cancel");
    public override string ToString() => "Lang.Common.";
}
