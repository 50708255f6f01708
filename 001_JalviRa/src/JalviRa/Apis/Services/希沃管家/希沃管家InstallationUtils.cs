/*
 * Works out the program and argument string that launch the management client on this OS. Windows
 * uses a fixed launcher path. On Linux, a desktop entry on the user's desktop is tried first, and
 * the command inside its sh -c Exec line is split at the first space into program and arguments.
 * Otherwise a fixed path is picked by distribution.
 */
namespace JalviRa.Apis.Services.希沃管家;

/// <summary>
/// 希沃管家安装文件工具类。
/// </summary>
public static partial class 希沃管家Installation
{
    /// <summary>
    /// 获取希沃管家的启动程序路径和启动参数。
    /// </summary>
    /// <returns>启动器的文件名与启动参数。</returns>
    /// <exception cref="System.PlatformNotSupportedException">当前系统不支持。</exception>
    public static (string FileName, string Arguments) Get希沃管家ExecutionInfo()
    {
        if (OperatingSystem.IsWindows())
        {
            return
            (
                "C:\\Program Files (x86)\\Velsatec\\VelsatecService\\VelsatecHugoLauncher\\VelsatecHugoLauncher.exe",
                "/runmode=launcher"
            );
        }
        else if (OperatingSystem.IsLinux())
        {
            var desktopEntryFile = new Framework.IO.FilePath(
                System.IO.Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
                    "com.velsatec.terminalmanager.desktop"
                )
            );

            if (desktopEntryFile.Exists)
            {
                // Only the Exec key in the [Desktop Entry] section is read.
                var desktopEntryData = new JalviRa.Utils.IO.ConfParser().ParseSection(
                    desktopEntryFile,
                    "Desktop Entry",
                    ["Exec"]
                );
                var execLine = desktopEntryData["Exec"];
                // The whole Exec value must be sh -c "…"; the group captures what lies between the
                // quotes, e.g. /opt/a/app --desktop.
                if (LinuxVelsatecServiceAssistantEntryExecExecutablePathRegex().Match(execLine) is {Success: true} execExecutableMatch)
                {
                    var coolExecCommand = execExecutableMatch.Groups["path"].Value;
                    var executablePathEnd = coolExecCommand.IndexOf(' ');
                    // Needs a non-empty path followed by a space: /opt/a/app --desktop gives
                    // ("/opt/a/app", "--desktop"), while no space (-1) or a leading space (0)
                    // falls through to the fixed paths.
                    if (executablePathEnd > 0)
                    {
                        return
                        (
                            coolExecCommand[0..executablePathEnd],
                            coolExecCommand[(executablePathEnd + 1)..]
                        );
                    }
                }
            }

            // Fallback when the entry is missing or its Exec line doesn't match; only UOS and
            // Kylin have known paths, and other distributions throw.
            var ose = Native.OS.Current.ExtraOSInfo;
            var exec = ose.IsUos
                ? "/opt/apps/com.velsatec.terminalmanager/files/presentation/VelsatecServiceAssistant"
                : ose.IsKylin
                    ? "/opt/apps/com.velsatec.terminalmanager/presentation/VelsatecServiceAssistant"
                    : throw new PlatformNotSupportedException();

            return new(exec, "--no-sandbox --desktop");
        }
        else
        {
            throw new PlatformNotSupportedException();
        }
    }

    [System.Text.RegularExpressions.GeneratedRegex(@"^sh -c ""(?<path>.+?)""$")]
    private static partial System.Text.RegularExpressions.Regex LinuxVelsatecServiceAssistantEntryExecExecutablePathRegex();
}
