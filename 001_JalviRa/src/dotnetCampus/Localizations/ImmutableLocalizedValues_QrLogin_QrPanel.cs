/*
 * Reads the QrLogin.QrPanel texts from a fixed provider. Each property asks the provider for its
 * key on every read, so nothing is cached here, and there is no way to switch language or signal a
 * change.
 */
#nullable disable

namespace dotnetCampus.Localizations;

using global::System.Diagnostics;
using global::System.ComponentModel;

/// <summary>
/// 包含本地化文本 <c>Lang.QrLogin.QrPanel.*</c> 的值型类型。
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.QrLogin.QrPanel.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class ImmutableLocalizedValues_QrLogin_QrPanel: ILocalizedValues_QrLogin_QrPanel
{
    /// <summary>
    /// The provider is fixed at construction. The parent QrLogin group passes in its own provider.
    /// </summary>
    private ILocalizedStringProvider _provider;
    /// <summary>
    /// Takes the provider as given without a null check, so with a null provider any text read
    /// fails when Get is called on it.
    /// </summary>
    public ImmutableLocalizedValues_QrLogin_QrPanel(ILocalizedStringProvider provider)
    {
        this._provider = provider;
    }
   public ILocalizedStringProvider LocalizedStringProvider => this._provider;
   /// <summary>
   /// Each key is the group path from ToString without its leading "Lang.", plus the property name:
   /// "QrLogin.QrPanel." + "Title" gives "QrLogin.QrPanel.Title".
   /// </summary>
   public LocalizedString Title => LocalizedStringProvider.Get("QrLogin.QrPanel.Title");
   public LocalizedString Description => LocalizedStringProvider.Get("QrLogin.QrPanel.Description");
   public LocalizedString ExpiredDescription => LocalizedStringProvider.Get("QrLogin.QrPanel.ExpiredDescription");
   public LocalizedString ScannedDescription => LocalizedStringProvider.Get("QrLogin.QrPanel.ScannedDescription");
   public LocalizedString CancelledDescription => LocalizedStringProvider.Get("QrLogin.QrPanel.CancelledDescription");
   public LocalizedString RefreshButton => LocalizedStringProvider.Get("QrLogin.QrPanel.RefreshButton");
   public LocalizedString ConfirmDescription => LocalizedStringProvider.Get("QrLogin.QrPanel.ConfirmDescription");
   public LocalizedString CancelButton => LocalizedStringProvider.Get("QrLogin.QrPanel.CancelButton");
   public LocalizedString LoginedButton => LocalizedStringProvider.Get("QrLogin.QrPanel.LoginedButton");
    public override string ToString() => "Lang.QrLogin.QrPanel.";
}
