/*
 * Serves the one localized string under School.Tip, InstallVelsatecServiceFirst, through the
 * provider passed to the constructor.
 */
using System.ComponentModel;
using System.Diagnostics;
namespace dotnetCampus.Localizations
{
    [DebuggerDisplay("[{" + nameof(LocalizedStringProvider) + ".IetfLanguageTag}] Lang.School.Tip.???")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class ImmutableLocalizedValues_School_Tip : ILocalizedValues_School_Tip
    {
        ILocalizedStringProvider m_provider;
        public ImmutableLocalizedValues_School_Tip(ILocalizedStringProvider provider)
        {
            m_provider = provider;
        }
        public ILocalizedStringProvider LocalizedStringProvider => m_provider;
        /// <summary>
        /// Looked up on every read with Get0, so the text takes no arguments and is not cached by
        /// this class.
        /// </summary>
        public LocalizedString InstallVelsatecServiceFirst => LocalizedStringProvider.Get0("School.Tip.InstallVelsatecServiceFirst");
        public override string ToString() => "Lang.School.Tip.";
    }
}
