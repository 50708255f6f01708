/*
 * Serves the single localized string under Confirm.Tool, SureToRestore, by asking the provider
 * given at construction.
 */
using System.ComponentModel;
using System.Diagnostics;
namespace dotnetCampus.Localizations
{
    [DebuggerDisplay("[{" + nameof(LocalizedStringProvider) + ".IetfLanguageTag}] Lang.Confirm.Tool.???")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class ImmutableLocalizedValues_Confirm_Tool : ILocalizedValues_Confirm_Tool
    {
        ILocalizedStringProvider m_provider;
        public ImmutableLocalizedValues_Confirm_Tool(ILocalizedStringProvider provider)
        {
            m_provider = provider;
        }
        public ILocalizedStringProvider LocalizedStringProvider => m_provider;
        public LocalizedString SureToRestore => LocalizedStringProvider.Get0("Confirm.Tool.SureToRestore");
        /// <summary>
        /// ToString returns the group's path, not any localized text; the text comes only from the
        /// LocalizedString properties.
        /// </summary>
        public override string ToString() => "Lang.Confirm.Tool.";
    }
}
