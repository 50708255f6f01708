/*
 * Serves the Title and NoRecentApps localized strings under the ProcessManager key prefix, fetched
 * through the constructor's provider on each read.
 */
using System.ComponentModel;
using System.Diagnostics;
namespace dotnetCampus.Localizations
{
    [DebuggerDisplay("[{" + nameof(LocalizedStringProvider) + ".IetfLanguageTag}] Lang.ProcessManager.???")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class ImmutableLocalizedValues_ProcessManager : ILocalizedValues_ProcessManager
    {
        ILocalizedStringProvider m_provider;
        public ImmutableLocalizedValues_ProcessManager(ILocalizedStringProvider provider)
        {
            m_provider = provider;
        }
        public ILocalizedStringProvider LocalizedStringProvider => m_provider;
        /// <summary>
        /// Reads ProcessManager.Title, separate from DesktopFiles.Title and EO.Title, so each title
        /// is translated on its own.
        /// </summary>
        public LocalizedString Title => LocalizedStringProvider.Get0("ProcessManager.Title");
        public LocalizedString NoRecentApps => LocalizedStringProvider.Get0("ProcessManager.NoRecentApps");
        public override string ToString() => "Lang.ProcessManager.";
    }
}
