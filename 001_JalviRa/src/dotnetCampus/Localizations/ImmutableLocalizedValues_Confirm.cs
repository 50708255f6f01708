/*
 * Serves the localized strings under the Confirm key prefix and builds three nested groups, Tool,
 * EO and App. The constructor hands each group the same provider, so all of them serve the same
 * language. Restore and Cancel ask the provider for their text on every read, while the groups are
 * created once and kept.
 */
using System.ComponentModel;
using System.Diagnostics;
namespace dotnetCampus.Localizations
{
    /// <summary>
    /// The debugger display reads the provider's IetfLanguageTag, so a watched instance shows which
    /// language it serves.
    /// </summary>
    [DebuggerDisplay("[{" + nameof(LocalizedStringProvider) + ".IetfLanguageTag}] Lang.Confirm.???")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class ImmutableLocalizedValues_Confirm : ILocalizedValues_Confirm
    {
        ILocalizedStringProvider m_provider;
        public ImmutableLocalizedValues_Confirm(ILocalizedStringProvider provider)
        {
            m_provider = provider;
            Tool = new ImmutableLocalizedValues_Confirm_Tool(m_provider);
            EO = new ImmutableLocalizedValues_Confirm_EO(m_provider);
            App = new ImmutableLocalizedValues_Confirm_App(m_provider);
        }
        public ILocalizedStringProvider LocalizedStringProvider => m_provider;
        public ILocalizedValues_Confirm_Tool Tool { get; }
        public LocalizedString Restore => LocalizedStringProvider.Get0("Confirm.Restore");
        public ILocalizedValues_Confirm_EO EO { get; }
        public LocalizedString Cancel => LocalizedStringProvider.Get0("Confirm.Cancel");
        public ILocalizedValues_Confirm_App App { get; }
        public override string ToString() => "Lang.Confirm.";
    }
}
