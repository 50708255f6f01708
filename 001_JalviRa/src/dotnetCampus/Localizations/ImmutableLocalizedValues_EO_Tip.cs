/*
 * Serves the status and prompt strings under the EO.Tip key prefix, one property per key. Every
 * getter calls Get0 on the provider given at construction. The text is therefore fetched fresh on
 * each read, and nothing is stored besides the provider.
 */
using System.ComponentModel;
using System.Diagnostics;
namespace dotnetCampus.Localizations
{
    /// <summary>
    /// The debugger shows the provider's language tag before Lang.EO.Tip.??? and reads none of the
    /// tip text.
    /// </summary>
    [DebuggerDisplay("[{" + nameof(LocalizedStringProvider) + ".IetfLanguageTag}] Lang.EO.Tip.???")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class ImmutableLocalizedValues_EO_Tip : ILocalizedValues_EO_Tip
    {
        /// <summary>
        /// The field is assigned only in the constructor here, so the provider, and with it the
        /// language source, stays the same for the life of the instance.
        /// </summary>
        ILocalizedStringProvider m_provider;
        public ImmutableLocalizedValues_EO_Tip(ILocalizedStringProvider provider)
        {
            m_provider = provider;
        }
        public ILocalizedStringProvider LocalizedStringProvider => m_provider;
        public LocalizedString UseEasiNoteAppToViewReport => LocalizedStringProvider.Get0("EO.Tip.UseEasiNoteAppToViewReport");
        public LocalizedString Teacher => LocalizedStringProvider.Get0("EO.Tip.Teacher");
        public LocalizedString SureToLogout => LocalizedStringProvider.Get0("EO.Tip.SureToLogout");
        /// <summary>
        /// Starting and Start, like Ending and End below, are distinct keys, so each of the two
        /// words in a pair can carry different text.
        /// </summary>
        public LocalizedString Starting => LocalizedStringProvider.Get0("EO.Tip.Starting");
        public LocalizedString Start => LocalizedStringProvider.Get0("EO.Tip.Start");
        public LocalizedString ScanToDownloadEasiNoteAppToViewReport => LocalizedStringProvider.Get0("EO.Tip.ScanToDownloadEasiNoteAppToViewReport");
        public LocalizedString ScanByWechatToDownload => LocalizedStringProvider.Get0("EO.Tip.ScanByWechatToDownload");
        public LocalizedString ScanByWechatOrEasiNoteAppToLogin => LocalizedStringProvider.Get0("EO.Tip.ScanByWechatOrEasiNoteAppToLogin");
        public LocalizedString Retry => LocalizedStringProvider.Get0("EO.Tip.Retry");
        public LocalizedString Ready => LocalizedStringProvider.Get0("EO.Tip.Ready");
        public LocalizedString Preparing => LocalizedStringProvider.Get0("EO.Tip.Preparing");
        public LocalizedString NetworkFluctuationDataMayLost => LocalizedStringProvider.Get0("EO.Tip.NetworkFluctuationDataMayLost");
        public LocalizedString Login => LocalizedStringProvider.Get0("EO.Tip.Login");
        public LocalizedString Ending => LocalizedStringProvider.Get0("EO.Tip.Ending");
        public LocalizedString End => LocalizedStringProvider.Get0("EO.Tip.End");
        public LocalizedString EasiNoteApp => LocalizedStringProvider.Get0("EO.Tip.EasiNoteApp");
        /// <summary>
        /// This key is looked up like the others; no duration check happens here, only the text
        /// fetch.
        /// </summary>
        public LocalizedString CourseDurationLessThanOneMinuteNoReport => LocalizedStringProvider.Get0("EO.Tip.CourseDurationLessThanOneMinuteNoReport");
        public LocalizedString Collecting => LocalizedStringProvider.Get0("EO.Tip.Collecting");
        public override string ToString() => "Lang.EO.Tip.";
    }
}
