/*
 * Holds one entry of the sidebar process list. Each entry has a native window handle plus a title,
 * icon and thumbnail that raise change notifications for binding. Its activate command reports a
 * click event carrying the title, then brings the window to the front with xdotool on Linux or
 * User32 calls on Windows.
 */
using System.Runtime.Versioning;
using System.Windows.Input;
using Avalonia.Media;
using JalviRa.Apis.Services.Foundation.FridayConfig;
using JalviRa.Framework.Input.Commands;
using JalviRa.Framework.Mvvm;
using JalviRa.UI.Utils;
using JalviRa.Utils.IO;
using ReactiveUI;
using Lsj.Util.Win32;
using Lsj.Util.Win32.Structs;
using EventParams = Sytazo.Net.WebServices.EventReport.Models.EventParamDictionary;

namespace JalviRa.UI.SideBars.ViewModels.ProcessManager;

public class ProcessInfo : ServiceViewModel
{
    public int Handle { get; init; }
    private IImage? _icon;
    private IImage? _thumbnail;
    public IImage? Icon
    {
        get => _icon;
        set => this.RaiseAndSetIfChanged(ref _icon, value);
    }

    public IImage? Thumbnail
    {
        get => _thumbnail;
        set => this.RaiseAndSetIfChanged(ref _thumbnail, value);
    }

    public ICommand ActivateCommand { get; }

    public ProcessInfo()
    {
        ActivateCommand = new ActionCommand(() =>
        {
            EventReportAction.ReportEvent("sidebar_process_click", new EventParams([
                new("process_name", Title)
            ]));

            if (OperatingSystem.IsLinux())
            {
                // The handle is formatted in hexadecimal, so a handle of 255 runs "xdotool
                // windowactivate 0xFF".
                ShellExecutor.RunLinuxBash($"xdotool windowactivate 0x{Handle:X}");
            }
            else if (OperatingSystem.IsWindows())
            {
                _ = User32.GetWindowRect(Handle, out var rect);
                // When both rectangle coordinates are -32000, the window is restored before it is
                // brought forward. Any other position goes straight to SetForegroundWindow.
                if (rect.left == -32000 && rect.top == -32000)
                {
                    _ = User32.ShowWindow(Handle, Lsj.Util.Win32.Enums.ShowWindowCommands.SW_RESTORE);
                }
                _ = User32.SetForegroundWindow(Handle);
            }
        });
    }

    private string _title = string.Empty;
    public string Title
    {
        get => _title;
        set => this.RaiseAndSetIfChanged(ref _title, value);
    }
}
