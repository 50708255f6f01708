/*
 * Holds the Lang.QrLogin texts for a provider that never changes: the constructor stores the
 * provider and builds the QrPanel group on it, and readers reach the panel's texts through
 * QrPanel.
 */
#nullable disable

namespace dotnetCampus.Localizations;

using global::System.Diagnostics;
using global::System.ComponentModel;

/// <summary>
/// 包含本地化文本 <c>Lang.QrLogin.*</c> 的值型类型。
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.QrLogin.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class ImmutableLocalizedValues_QrLogin: ILocalizedValues_QrLogin
{
    private ILocalizedStringProvider _provider;
    public ImmutableLocalizedValues_QrLogin(ILocalizedStringProvider provider)
    {
        this._provider = provider;
        // The nested group is built once and shares this group's provider.
        this.QrPanel = new ImmutableLocalizedValues_QrLogin_QrPanel(this._provider);
    }
   public ILocalizedStringProvider LocalizedStringProvider => this._provider;
   public ILocalizedValues_QrLogin_QrPanel QrPanel { get; }
    /// <summary>
    /// ToString gives the group path, not a text value.
    /// </summary>
    public override string ToString() => "Lang.QrLogin.";
}
