/*
 * Backs the side bar's school and classroom panel. UpdateDataAsync refreshes the teaching-mode
 * flag and starts a background query through SchoolInfoManager. The query result sets Classroom
 * and IsBind and copies the school name and code into the shared SideBarProperties. The commands
 * launch the external binding executable, open settings on the screen of the control that invoked
 * them, or start the multi-screen mode sized to the main window's screen. FailMessage is set by
 * the bind command and cleared by ClearFailMessage.
 */
using System.Diagnostics;
using Avalonia;
using Avalonia.Controls;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using JalviRa.Framework.Input.Commands;
using DotNetCampus.Logging;
using JalviRa.Apis.Services.DeviceInformation;
using JalviRa.Apis.Services.Foundation;
using JalviRa.Apis.Services.Helper;
using JalviRa.Apis.Services.SideBarActions;
using JalviRa.Apis.Services.希沃管家;
using JalviRa.Framework.Core;
using JalviRa.Framework.Mvvm;
using JalviRa.Localizations;
using JalviRa.UI.Core;
using JalviRa.UI.Settings;
using JalviRa.UI.Utils;
using JalviRa.Utils;
using ReactiveUI;
using FridayConfig = JalviRa.Apis.Services.Foundation.FridayConfig;

namespace JalviRa.UI.SideBars.ViewModels.SchoolClassroom;

public sealed class SchoolClassroomViewModel : ServiceViewModel, ISideBarDataProvider
{
    /// <summary>
    /// Null until the first query finishes. It becomes false after a failed query or when no school
    /// is bound, and true once school info is returned.
    /// </summary>
    private bool? _isBind;
    private SchoolInfo _classroom;
    /// <summary>
    /// Starts true, and no code in this class assigns it afterwards.
    /// </summary>
    private bool _isSettingEnabled = true;
    private bool _isTeachingModeEnabled;
    private string? _failMessage;

    public SchoolClassroomViewModel()
    {
        BindSchoolCommand = new AsyncCommand(OnBindSchool);
        OpenSettingsCommand = new AsyncCommand<Avalonia.Controls.Control>(OnOpenSettings);
        OpenChangeTeachingModeCommand = new AsyncCommand(OpenChangeTeachingMode);
    }

    public AsyncCommand BindSchoolCommand { get; }
    public AsyncCommand<Avalonia.Controls.Control> OpenSettingsCommand { get; }
    public AsyncCommand OpenChangeTeachingModeCommand { get; }

    public bool? IsBind
    {
        get => _isBind;
        private set => this.RaiseAndSetIfChanged(ref _isBind, value);
    }

    public SchoolInfo Classroom
    {
        get => _classroom;
        private set => this.RaiseAndSetIfChanged(ref _classroom, value);
    }

    public bool IsSettingEnabled
    {
        get => _isSettingEnabled;
        private set => this.RaiseAndSetIfChanged(ref _isSettingEnabled, value);
    }

    public bool IsTeachingModeEnabled
    {
        get => _isTeachingModeEnabled;
        private set => this.RaiseAndSetIfChanged(ref _isTeachingModeEnabled, value);
    }

    public string? FailMessage
    {
        get => _failMessage;
        private set => this.RaiseAndSetIfChanged(ref _failMessage, value);
    }

    public Task UpdateDataAsync()
    {
        // In design mode, or when UseCustomTitle is on, it returns without touching any state, so
        // the panel keeps its previous or default values.
        if (Design.IsDesignMode)
        {
            return Task.CompletedTask;
        }
        if (ClientEdition.Current.FeatureSwitches.UseCustomTitle)
        {
            return Task.CompletedTask;
        }
        IsTeachingModeEnabled = HardwareRecognizer.IsMultiDevice;
        // The query is not awaited, so the returned task completes before Classroom and IsBind are
        // filled in. Those properties update later through change notifications.
        _ = Task.WhenAll(UpdateSchoolInfoAsync());
        return Task.CompletedTask;
    }

    public void ClearFailMessage()
    {
        FailMessage = null;
    }

    private async Task UpdateSchoolInfoAsync()
    {
        ValueResult<SchoolInfo?> result = await Locator.EnsureGet<SchoolInfoManager>().GetSchoolInfoAsync();
        if (!result)
        {
            // 假设发生错误。也算是没绑定学校的了
            Classroom = default;
            IsBind = false;
            return;
        }
        // A successful result can still carry a null value, which means the query worked but no
        // school is bound.
        bool classroomIsNull = result.Value == null;

        if (!classroomIsNull)
        {
            SchoolInfo info = result.Value!.Value;
            Classroom = result.Value!.Value;
            IsBind = true;

            // The shared properties may be null; each one is only written when it exists.
            if (SideBarProperties.Instance.DeviceSchoolName != null)
            {
                SideBarProperties.Instance.DeviceSchoolName.Value = info.SchoolName;
            }
            if (SideBarProperties.Instance.DeviceSchoolCode != null)
            {
                SideBarProperties.Instance.DeviceSchoolCode.Value = info.SchoolCode;
            }
        }
        else
        {
            Log.Info("[SeewoServiceAssistant] 检测到管家没有绑定学校。");

            Classroom = default;
            IsBind = false;
            if (SideBarProperties.Instance.DeviceSchoolName != null)
            {
                // The mirrored name and code are reset to empty strings when unbound, so consumers
                // see no school instead of a stale one.
                SideBarProperties.Instance.DeviceSchoolName.Value = "";
            }
            if (SideBarProperties.Instance.DeviceSchoolCode != null)
            {
                SideBarProperties.Instance.DeviceSchoolCode.Value = "";
            }
        }
    }

    private Task OnBindSchool()
    {
        (string exePath, string commandLine) = 希沃管家Installation.Get希沃管家ExecutionInfo();

        // Execution does not stop here. The catch below sets the same message if starting fails,
        // and a successful start clears it.
        if (!File.Exists(exePath))
        {
            FailMessage = Lang.Current.School.Tip.InstallVelsatecServiceFirst;
        }

        try
        {
            Process.Start(exePath, commandLine);
            FailMessage = null;
        }
        catch (Exception ex)
        {
            FailMessage = Lang.Current.School.Tip.InstallVelsatecServiceFirst;
            Log.Error($"[SeewoServiceAssistant] Start SeewoServiceAssistant Failed", ex);
        }
        // The click is reported on every invocation, whatever the launch outcome.
        FridayConfig.EventReportAction.ReportEvent("sidebar_top_school_click");
        return Task.CompletedTask;
    }

    private Task OnOpenSettings(Avalonia.Controls.Control control)
    {
        SettingHelper.OpenSetting(control.SafeGetScreen());
        return Task.CompletedTask;
    }

    private Task OpenChangeTeachingMode()
    {
        if (OperatingSystem.IsWindows())
        {
            // Right minus X gives the width, and Bottom minus Y the height. For example, bounds at
            // X=1920, Y=0, Right=3840, Bottom=1080 yield --splicingmode="1920,0,1920,1080".
            // MainWindow is assumed non-null.
            PixelRect screenBounds = Container.Current.EnsureGet<IWindowManager>().MainWindow!.SafeGetScreen().Bounds;
            CrossScreenHelper.StartMultiScreenWithArgs(
                $"--splicingmode=\"{screenBounds.X},{screenBounds.Y},{screenBounds.Right - screenBounds.X},{screenBounds.Bottom - screenBounds.Y}\"");
        }
        return Task.CompletedTask;
    }

    /// <summary>
    /// Calls to this method compile only in DEBUG builds. It fills in a sample bound classroom.
    /// </summary>
    [Conditional("DEBUG")]
    private void FillDesignTimeData()
    {
        Classroom = new SchoolInfo { SchoolName = "阳光示范小学", BuildingName = "综合楼", BuildingUid = "xx", SchoolCode = "xx", GradeCode = "1", ClassCode = "3", RoomName = "xx", RoomUid = "xx" };
        IsBind = true;
    }
}
