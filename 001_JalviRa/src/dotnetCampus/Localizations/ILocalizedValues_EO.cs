/*
 * Defines a tree of read-only localized strings. The root interface holds a few LocalizedString
 * values directly and groups the rest under four child interfaces: Tip, Sso, Qrcode and Error.
 * Callers reach a text by chaining properties, as in Error.NetworkErrorTryLater. Every member is
 * get-only, so an implementation supplies the values and callers can only read them.
 * EditorBrowsable with Never hides each interface from IntelliSense completion, but the types stay
 * public and usable.
 */
using System.ComponentModel;

namespace dotnetCampus.Localizations;

[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_EO
{
    LocalizedString ContinueCollect { get; }
    LocalizedString AccountSwitchSureToContinue { get; }
    /// <summary>
    /// This Title is its own member, separate from the Title properties on other interfaces, so
    /// changing one text leaves the others alone.
    /// </summary>
    LocalizedString Title { get; }
    /// <summary>
    /// These four properties return child interfaces, not strings. If an implementation returns
    /// null, a chained read such as Tip.Start throws a NullReferenceException.
    /// </summary>
    ILocalizedValues_EO_Tip Tip { get; }
    ILocalizedValues_EO_Sso Sso { get; }
    ILocalizedValues_EO_Qrcode Qrcode { get; }
    LocalizedString Exit { get; }
    ILocalizedValues_EO_Error Error { get; }
    /// <summary>
    /// Cancel and Exit sit on the root beside the groups, so they are read without a group prefix.
    /// </summary>
    LocalizedString Cancel { get; }
}

/// <summary>
/// Holds twenty-two strings with no further nesting, reached through the root's Error property.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_EO_Error
{
    LocalizedString VideoErrorTryContactKeeper { get; }
    LocalizedString VideoErrorCheckTCCamera { get; }
    LocalizedString VideoErrorCheckSCCamera { get; }
    LocalizedString VideoErrorCheckCamera { get; }
    LocalizedString TokenExpiredPleaseLoginAgain { get; }
    LocalizedString TimeoutTryRestart { get; }
    LocalizedString ServiceErrorTryRestart { get; }
    LocalizedString ServiceErrorTryContactKeeper { get; }
    /// <summary>
    /// Pairs with VelsatecServiceNotInstalled; one states the fault and this one asks for the
    /// install.
    /// </summary>
    LocalizedString ServiceErrorInstallVelsatecService { get; }
    LocalizedString ServiceErrorDataMayLost { get; }
    LocalizedString NoTeacherCameraDataMayLost { get; }
    LocalizedString UnboundSchool { get; }
    LocalizedString VelsatecServiceNotInstalled { get; }
    LocalizedString ComputeDeviceNotActivated { get; }
    LocalizedString NoComputeDeviceTryContactKeeper { get; }
    LocalizedString NetworkErrorTryLater { get; }
    LocalizedString MicrophoneErrorTryRestartDevice { get; }
    LocalizedString CourseStopAbnormallyDataMayLost { get; }
    LocalizedString CourseStartFailedTryContactKeeper { get; }
    LocalizedString CourseStartFailedTryAgain { get; }
    LocalizedString CameraErrorDataMayLost { get; }
    LocalizedString AudioErrorCheckMicrophone { get; }
}

/// <summary>
/// Nine strings, reached through the root's Qrcode property.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_EO_Qrcode
{
    LocalizedString ScannedPleaseConfirm { get; }
    LocalizedString ScanByWechatOrEasiNoteApp { get; }
    LocalizedString ScanToLoginSuccessfully { get; }
    LocalizedString ScanToLogin { get; }
    LocalizedString NetworkError { get; }
    LocalizedString LoginFailed { get; }
    LocalizedString LoadFailed { get; }
    LocalizedString ClickToRefresh { get; }
    LocalizedString BackToScan { get; }
}

[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_EO_Sso
{
    LocalizedString SureToLogoutAllVelsatecApps { get; }
    LocalizedString LogoutOnlyEo { get; }
    LocalizedString LogoutAllVelsatecApps { get; }
}

/// <summary>
/// Eighteen strings. Start and Starting, and End and Ending, are separate members, so each form
/// gets its own text.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_EO_Tip
{
    LocalizedString UseEasiNoteAppToViewReport { get; }
    LocalizedString Teacher { get; }
    LocalizedString SureToLogout { get; }
    LocalizedString Starting { get; }
    LocalizedString Start { get; }
    LocalizedString ScanToDownloadEasiNoteAppToViewReport { get; }
    LocalizedString ScanByWechatToDownload { get; }
    LocalizedString ScanByWechatOrEasiNoteAppToLogin { get; }
    LocalizedString Retry { get; }
    LocalizedString Ready { get; }
    LocalizedString Preparing { get; }
    LocalizedString NetworkFluctuationDataMayLost { get; }
    LocalizedString Login { get; }
    LocalizedString Ending { get; }
    LocalizedString End { get; }
    LocalizedString EasiNoteApp { get; }
    LocalizedString CourseDurationLessThanOneMinuteNoReport { get; }
    LocalizedString Collecting { get; }
}
