/*
 * Turns a numeric error code into a localized message read from Localizations.Lang.Current at call
 * time. An outer switch sorts codes into hex ranges, and nested switches pick specific codes
 * within 0x10–0x31 and 0xB0–0xBE. Any code outside the listed ranges gets
 * ServiceErrorTryContactKeeper. Zero gives an empty string; any other code gets its hex value as a
 * prefix unless onlyMessage is set.
 */
namespace JalviRa.UI.SideBars.ViewModels.EasiObservation;

internal static  class ErrorMessageHelper
{
    /// <summary>
    /// Pass onlyMessage as true for the bare localized text, or leave it false to get the text with
    /// the code prefixed.
    /// </summary>
    public static string GetErrorMessageByErrorCode(int errorCode, bool onlyMessage = false)
    {
        // Zero means no error, so it returns empty even when onlyMessage is false and never
        // produces a "(00)" prefix.
        if (errorCode == 0) return string.Empty;
        // Codes not matched by any arm fall to the ServiceErrorTryContactKeeper arms. This covers
        // negatives, 1–9, 0x32–0x3F, 0x41–0x4F, 0x70–0x9F and 0xBF upward. Inside the nested
        // switches, unlisted codes such as 19, 35 or 0xB5 also fall to that message.
        var msgPart = errorCode switch
        {
            <= 0x0b and >= 0x0a => Localizations.Lang.Current.EO.Error.TimeoutTryRestart, // 10~11
            <= 0x0f and >= 0x0c => Localizations.Lang.Current.EO.Error.ServiceErrorTryRestart, // 12~15
            <= 0x31 and >= 0x10 => errorCode switch
            {
                16 => Localizations.Lang.Current.EO.Error.VideoErrorTryContactKeeper, // "视频异常，请联系学校管理员",
                17 => Localizations.Lang.Current.EO.Error.NoTeacherCameraDataMayLost, // 未检测到教师机位,老师注意印读数据不会被记录
                18 => Localizations.Lang.Current.EO.Error.CameraErrorDataMayLost, // 内置摄像头异常，老师注意印读数据不会被记录
                21 => Localizations.Lang.Current.EO.Error.MicrophoneErrorTryRestartDevice, // 麦克风异常，请重启设备
                32 or 33 => Localizations.Lang.Current.EO.Error.NoComputeDeviceTryContactKeeper,// 未找到可用的算力设备，请联系学校管理员
                34 => Localizations.Lang.Current.EO.Error.ComputeDeviceNotActivated, // 算力设备未激活
                46 => Localizations.Lang.Current.EO.Error.VelsatecServiceNotInstalled, // 未安装服务
                47 => Localizations.Lang.Current.EO.Error.UnboundSchool, // 未绑定学校
                48 or 49 => Localizations.Lang.Current.EO.Error.NetworkErrorTryLater, // "请稍后重试",
                _ => Localizations.Lang.Current.EO.Error.ServiceErrorTryContactKeeper
            },
            0x40 => Localizations.Lang.Current.EO.Error.TokenExpiredPleaseLoginAgain, // "会话已过期，请重新登录",
            0x50 => Localizations.Lang.Current.EO.Error.CourseStartFailedTryContactKeeper, // "上课失败，请联系学校管理员",
            <= 0x5f and >= 0x51 => Localizations.Lang.Current.EO.Error.CourseStartFailedTryAgain, // "上课失败，请稍后重试",
            <= 0x6f and >= 0x60 => Localizations.Lang.Current.EO.Error.CourseStopAbnormallyDataMayLost, // "课程异常，已异常中止，老师注意印读数据不会被记录",
            <= 0xaf and >= 0xa0 => Localizations.Lang.Current.EO.Error.ServiceErrorInstallVelsatecService, // 上课异常，未安装相关组件，请联系管理员
            <= 0xbe and >= 0xb0 => errorCode switch
            {
                0xb0 => Localizations.Lang.Current.EO.Error.ServiceErrorDataMayLost, // 服务异常，老师注意印读数据不会被记录
                0xb1 => Localizations.Lang.Current.EO.Error.ServiceErrorDataMayLost,
                0xba => Localizations.Lang.Current.EO.Error.ServiceErrorDataMayLost,
                0xbb => Localizations.Lang.Current.EO.Error.AudioErrorCheckMicrophone, // 音频出错，请检查麦克风是否可用
                0xbc => Localizations.Lang.Current.EO.Error.VideoErrorCheckCamera, // 视频画面出错，请检查摄像头是否正常
                0xbd => Localizations.Lang.Current.EO.Error.VideoErrorCheckSCCamera, // 视频画面出错，请检查教室摄像头是否正常
                0xbe => Localizations.Lang.Current.EO.Error.VideoErrorCheckTCCamera, // 视频画面出错，请检查教师摄像头是否正常
                _ => Localizations.Lang.Current.EO.Error.ServiceErrorTryContactKeeper, // "服务异常请学校管理员联系客服"
            },
            _ => Localizations.Lang.Current.EO.Error.ServiceErrorTryContactKeeper, // "服务异常请学校管理员联系客服"
        };

        // X2 gives at least two uppercase hex digits, so 81 becomes "(51)" plus
        // CourseStartFailedTryAgain and 10 becomes "(0A)". 256 becomes "(100)", and -1 becomes
        // "(FFFFFFFF)".
        return onlyMessage ? msgPart : $"({errorCode:X2}){msgPart}";
    }
}
