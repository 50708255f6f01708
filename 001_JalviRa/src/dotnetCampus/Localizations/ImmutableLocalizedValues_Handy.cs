/*
 * Serves the four localized strings under the Handy key prefix, Windows, Input, Home and AllApps.
 * Each is fetched through the provider passed to the constructor on every read.
 */
using System.ComponentModel;
using System.Diagnostics;
namespace dotnetCampus.Localizations
{
    [DebuggerDisplay("[{" + nameof(LocalizedStringProvider) + ".IetfLanguageTag}] Lang.Handy.???")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class ImmutableLocalizedValues_Handy : ILocalizedValues_Handy
    {
        ILocalizedStringProvider m_provider;
        public ImmutableLocalizedValues_Handy(ILocalizedStringProvider provider)
        {
            m_provider = provider;
        }
        public ILocalizedStringProvider LocalizedStringProvider => m_provider;
        public LocalizedString Windows => LocalizedStringProvider.Get0("Handy.Windows");
        public LocalizedString Input => LocalizedStringProvider.Get0("Handy.Input");
        public LocalizedString Home => LocalizedStringProvider.Get0("Handy.Home");
        /// <summary>
        /// Reads Handy.AllApps, a key separate from MiniApp.AllApps, so the two groups can show
        /// different text.
        /// </summary>
        public LocalizedString AllApps => LocalizedStringProvider.Get0("Handy.AllApps");
        public override string ToString() => "Lang.Handy.";
    }
}
