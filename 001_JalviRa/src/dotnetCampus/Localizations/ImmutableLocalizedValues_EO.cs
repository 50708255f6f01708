/*
 * Serves the localized strings under the EO key prefix and holds four nested groups, Tip, Sso,
 * Qrcode and Error. The constructor creates each group once with the same provider, so every group
 * serves the same language as this one. The plain string properties call Get0 on each read and
 * store nothing.
 */
using System.ComponentModel;
using System.Diagnostics;
namespace dotnetCampus.Localizations
{
    [DebuggerDisplay("[{" + nameof(LocalizedStringProvider) + ".IetfLanguageTag}] Lang.EO.???")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class ImmutableLocalizedValues_EO : ILocalizedValues_EO
    {
        ILocalizedStringProvider m_provider;
        public ImmutableLocalizedValues_EO(ILocalizedStringProvider provider)
        {
            m_provider = provider;
            // The groups are built after m_provider is assigned; built before it, they would each
            // receive null instead of the provider passed in.
            Tip = new ImmutableLocalizedValues_EO_Tip(m_provider);
            Sso = new ImmutableLocalizedValues_EO_Sso(m_provider);
            Qrcode = new ImmutableLocalizedValues_EO_Qrcode(m_provider);
            Error = new ImmutableLocalizedValues_EO_Error(m_provider);
        }
        public ILocalizedStringProvider LocalizedStringProvider => m_provider;
        public LocalizedString ContinueCollect => LocalizedStringProvider.Get0("EO.ContinueCollect");
        public LocalizedString AccountSwitchSureToContinue => LocalizedStringProvider.Get0("EO.AccountSwitchSureToContinue");
        public LocalizedString Title => LocalizedStringProvider.Get0("EO.Title");
        public ILocalizedValues_EO_Tip Tip { get; }
        public ILocalizedValues_EO_Sso Sso { get; }
        public ILocalizedValues_EO_Qrcode Qrcode { get; }
        public LocalizedString Exit => LocalizedStringProvider.Get0("EO.Exit");
        public ILocalizedValues_EO_Error Error { get; }
        public LocalizedString Cancel => LocalizedStringProvider.Get0("EO.Cancel");
        public override string ToString() => "Lang.EO.";
    }
}
