/*
 * Serves the single sign-on logout strings under the EO.Sso key prefix, looked up through the
 * provider passed to the constructor on each read.
 */
using System.ComponentModel;
using System.Diagnostics;
namespace dotnetCampus.Localizations
{
    [DebuggerDisplay("[{" + nameof(LocalizedStringProvider) + ".IetfLanguageTag}] Lang.EO.Sso.???")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class ImmutableLocalizedValues_EO_Sso : ILocalizedValues_EO_Sso
    {
        ILocalizedStringProvider m_provider;
        public ImmutableLocalizedValues_EO_Sso(ILocalizedStringProvider provider)
        {
            m_provider = provider;
        }
        public ILocalizedStringProvider LocalizedStringProvider => m_provider;
        /// <summary>
        /// Get0 takes no arguments, so the prompt is returned with nothing filled in.
        /// </summary>
        public LocalizedString SureToLogoutAllVelsatecApps => LocalizedStringProvider.Get0("EO.Sso.SureToLogoutAllVelsatecApps");
        /// <summary>
        /// LogoutOnlyEo and LogoutAllVelsatecApps are separate choices; each label is its own key.
        /// </summary>
        public LocalizedString LogoutOnlyEo => LocalizedStringProvider.Get0("EO.Sso.LogoutOnlyEo");
        public LocalizedString LogoutAllVelsatecApps => LocalizedStringProvider.Get0("EO.Sso.LogoutAllVelsatecApps");
        /// <summary>
        /// Returns the path Lang.EO.Sso. for diagnostics, not localized text.
        /// </summary>
        public override string ToString() => "Lang.EO.Sso.";
    }
}
