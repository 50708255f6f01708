/*
 * Serves the localized strings under the Confirm.EO key prefix, asking the shared provider on each
 * property read.
 */
using System.ComponentModel;
using System.Diagnostics;
namespace dotnetCampus.Localizations
{
    [DebuggerDisplay("[{" + nameof(LocalizedStringProvider) + ".IetfLanguageTag}] Lang.Confirm.EO.???")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class ImmutableLocalizedValues_Confirm_EO : ILocalizedValues_Confirm_EO
    {
        ILocalizedStringProvider m_provider;
        public ImmutableLocalizedValues_Confirm_EO(ILocalizedStringProvider provider)
        {
            m_provider = provider;
        }
        public ILocalizedStringProvider LocalizedStringProvider => m_provider;
        public LocalizedString StopImmediately => LocalizedStringProvider.Get0("Confirm.EO.StopImmediately");
        /// <summary>
        /// Get1&lt;object&gt; returns a one-argument LocalizedString, so DelayTime and the entry
        /// below each take one value to fill in, whereas Get0 entries such as StopImmediately take
        /// none.
        /// </summary>
        public LocalizedString<object> DelayTime => LocalizedStringProvider.Get1<object>("Confirm.EO.DelayTime");
        public LocalizedString<object> CourseDurationOverToStop => LocalizedStringProvider.Get1<object>("Confirm.EO.CourseDurationOverToStop");
        public override string ToString() => "Lang.Confirm.EO.";
    }
}
