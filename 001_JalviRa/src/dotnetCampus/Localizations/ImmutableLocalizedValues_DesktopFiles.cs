/*
 * Serves the DesktopFiles.Title localized string through the provider passed to the constructor,
 * with no caching in this class.
 */
using System.ComponentModel;
using System.Diagnostics;
namespace dotnetCampus.Localizations
{
    [DebuggerDisplay("[{" + nameof(LocalizedStringProvider) + ".IetfLanguageTag}] Lang.DesktopFiles.???")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class ImmutableLocalizedValues_DesktopFiles : ILocalizedValues_DesktopFiles
    {
        ILocalizedStringProvider m_provider;
        public ImmutableLocalizedValues_DesktopFiles(ILocalizedStringProvider provider)
        {
            m_provider = provider;
        }
        public ILocalizedStringProvider LocalizedStringProvider => m_provider;
        /// <summary>
        /// Each read calls Get0 again, so the value is whatever the provider returns at that
        /// moment.
        /// </summary>
        public LocalizedString Title => LocalizedStringProvider.Get0("DesktopFiles.Title");
        public override string ToString() => "Lang.DesktopFiles.";
    }
}
