/*
 * Serves the error messages under the EO.Error key prefix, one property per key, each fetched from
 * the provider passed to the constructor. No value is stored here: every read calls Get0 with a
 * fixed key, and no entry takes format arguments.
 */
using System.ComponentModel;
using System.Diagnostics;
namespace dotnetCampus.Localizations
{
    /// <summary>
    /// In the debugger the instance shows the provider's language tag followed by
    /// Lang.EO.Error.???, rather than any message text.
    /// </summary>
    [DebuggerDisplay("[{" + nameof(LocalizedStringProvider) + ".IetfLanguageTag}] Lang.EO.Error.???")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class ImmutableLocalizedValues_EO_Error : ILocalizedValues_EO_Error
    {
        /// <summary>
        /// Assigned only by the constructor in this class and read through LocalizedStringProvider
        /// by every property.
        /// </summary>
        ILocalizedStringProvider m_provider;
        /// <summary>
        /// No null check is made; a null provider is stored as given, and the first message read
        /// throws NullReferenceException.
        /// </summary>
        public ImmutableLocalizedValues_EO_Error(ILocalizedStringProvider provider)
        {
            m_provider = provider;
        }
        public ILocalizedStringProvider LocalizedStringProvider => m_provider;
        /// <summary>
        /// Each key is the group prefix plus the property name, so this one reads
        /// EO.Error.VideoErrorTryContactKeeper; renaming a property without changing its key string
        /// keeps the old lookup.
        /// </summary>
        public LocalizedString VideoErrorTryContactKeeper => LocalizedStringProvider.Get0("EO.Error.VideoErrorTryContactKeeper");
        /// <summary>
        /// VideoErrorCheckTCCamera, VideoErrorCheckSCCamera and VideoErrorCheckCamera are three
        /// separate keys and are translated independently.
        /// </summary>
        public LocalizedString VideoErrorCheckTCCamera => LocalizedStringProvider.Get0("EO.Error.VideoErrorCheckTCCamera");
        public LocalizedString VideoErrorCheckSCCamera => LocalizedStringProvider.Get0("EO.Error.VideoErrorCheckSCCamera");
        public LocalizedString VideoErrorCheckCamera => LocalizedStringProvider.Get0("EO.Error.VideoErrorCheckCamera");
        public LocalizedString TokenExpiredPleaseLoginAgain => LocalizedStringProvider.Get0("EO.Error.TokenExpiredPleaseLoginAgain");
        public LocalizedString TimeoutTryRestart => LocalizedStringProvider.Get0("EO.Error.TimeoutTryRestart");
        public LocalizedString ServiceErrorTryRestart => LocalizedStringProvider.Get0("EO.Error.ServiceErrorTryRestart");
        public LocalizedString ServiceErrorTryContactKeeper => LocalizedStringProvider.Get0("EO.Error.ServiceErrorTryContactKeeper");
        /// <summary>
        /// Separate from School.Tip.InstallVelsatecServiceFirst; each key is looked up on its own.
        /// </summary>
        public LocalizedString ServiceErrorInstallVelsatecService => LocalizedStringProvider.Get0("EO.Error.ServiceErrorInstallVelsatecService");
        public LocalizedString ServiceErrorDataMayLost => LocalizedStringProvider.Get0("EO.Error.ServiceErrorDataMayLost");
        public LocalizedString NoTeacherCameraDataMayLost => LocalizedStringProvider.Get0("EO.Error.NoTeacherCameraDataMayLost");
        public LocalizedString UnboundSchool => LocalizedStringProvider.Get0("EO.Error.UnboundSchool");
        public LocalizedString VelsatecServiceNotInstalled => LocalizedStringProvider.Get0("EO.Error.VelsatecServiceNotInstalled");
        public LocalizedString ComputeDeviceNotActivated => LocalizedStringProvider.Get0("EO.Error.ComputeDeviceNotActivated");
        public LocalizedString NoComputeDeviceTryContactKeeper => LocalizedStringProvider.Get0("EO.Error.NoComputeDeviceTryContactKeeper");
        public LocalizedString NetworkErrorTryLater => LocalizedStringProvider.Get0("EO.Error.NetworkErrorTryLater");
        public LocalizedString MicrophoneErrorTryRestartDevice => LocalizedStringProvider.Get0("EO.Error.MicrophoneErrorTryRestartDevice");
        public LocalizedString CourseStopAbnormallyDataMayLost => LocalizedStringProvider.Get0("EO.Error.CourseStopAbnormallyDataMayLost");
        public LocalizedString CourseStartFailedTryContactKeeper => LocalizedStringProvider.Get0("EO.Error.CourseStartFailedTryContactKeeper");
        public LocalizedString CourseStartFailedTryAgain => LocalizedStringProvider.Get0("EO.Error.CourseStartFailedTryAgain");
        public LocalizedString CameraErrorDataMayLost => LocalizedStringProvider.Get0("EO.Error.CameraErrorDataMayLost");
        public LocalizedString AudioErrorCheckMicrophone => LocalizedStringProvider.Get0("EO.Error.AudioErrorCheckMicrophone");
        /// <summary>
        /// Returns the group path for diagnostics; it matches the key prefix with Lang. in front,
        /// not any localized text.
        /// </summary>
        public override string ToString() => "Lang.EO.Error.";
    }
}
