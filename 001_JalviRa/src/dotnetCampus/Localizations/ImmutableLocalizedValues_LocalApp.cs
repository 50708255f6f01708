/*
 * Serves the Fixed and Unfixed localized strings under the LocalApp key prefix through the
 * provider passed to the constructor.
 */
using System.ComponentModel;
using System.Diagnostics;
namespace dotnetCampus.Localizations
{
    [DebuggerDisplay("[{" + nameof(LocalizedStringProvider) + ".IetfLanguageTag}] Lang.LocalApp.???")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class ImmutableLocalizedValues_LocalApp : ILocalizedValues_LocalApp
    {
        ILocalizedStringProvider m_provider;
        public ImmutableLocalizedValues_LocalApp(ILocalizedStringProvider provider)
        {
            m_provider = provider;
        }
        public ILocalizedStringProvider LocalizedStringProvider => m_provider;
        /// <summary>
        /// Unfixed and Fixed are separate keys; each getter calls Get0 again on every read, so
        /// nothing here caches the text.
        /// </summary>
        public LocalizedString Unfixed => LocalizedStringProvider.Get0("LocalApp.Unfixed");
        public LocalizedString Fixed => LocalizedStringProvider.Get0("LocalApp.Fixed");
        public override string ToString() => "Lang.LocalApp.";
    }
}
