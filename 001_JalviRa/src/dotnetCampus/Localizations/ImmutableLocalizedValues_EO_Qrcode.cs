/*
 * Serves the QR-code login strings under the EO.Qrcode key prefix. Each property calls Get0 with
 * its fixed key on the provider passed to the constructor every time it is read. Nothing is
 * cached, so the provider alone decides which language the text comes from.
 */
using System.ComponentModel;
using System.Diagnostics;
namespace dotnetCampus.Localizations
{
    /// <summary>
    /// The debugger shows the provider's IetfLanguageTag plus the group path, which tells instances
    /// for different languages apart.
    /// </summary>
    [DebuggerDisplay("[{" + nameof(LocalizedStringProvider) + ".IetfLanguageTag}] Lang.EO.Qrcode.???")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class ImmutableLocalizedValues_EO_Qrcode : ILocalizedValues_EO_Qrcode
    {
        ILocalizedStringProvider m_provider;
        public ImmutableLocalizedValues_EO_Qrcode(ILocalizedStringProvider provider)
        {
            m_provider = provider;
        }
        public ILocalizedStringProvider LocalizedStringProvider => m_provider;
        /// <summary>
        /// ScannedPleaseConfirm, ScanToLoginSuccessfully and the failure entries below are separate
        /// keys, so each login state can be shown with its own text.
        /// </summary>
        public LocalizedString ScannedPleaseConfirm => LocalizedStringProvider.Get0("EO.Qrcode.ScannedPleaseConfirm");
        public LocalizedString ScanByWechatOrEasiNoteApp => LocalizedStringProvider.Get0("EO.Qrcode.ScanByWechatOrEasiNoteApp");
        public LocalizedString ScanToLoginSuccessfully => LocalizedStringProvider.Get0("EO.Qrcode.ScanToLoginSuccessfully");
        public LocalizedString ScanToLogin => LocalizedStringProvider.Get0("EO.Qrcode.ScanToLogin");
        public LocalizedString NetworkError => LocalizedStringProvider.Get0("EO.Qrcode.NetworkError");
        public LocalizedString LoginFailed => LocalizedStringProvider.Get0("EO.Qrcode.LoginFailed");
        public LocalizedString LoadFailed => LocalizedStringProvider.Get0("EO.Qrcode.LoadFailed");
        public LocalizedString ClickToRefresh => LocalizedStringProvider.Get0("EO.Qrcode.ClickToRefresh");
        public LocalizedString BackToScan => LocalizedStringProvider.Get0("EO.Qrcode.BackToScan");
        public override string ToString() => "Lang.EO.Qrcode.";
    }
}
