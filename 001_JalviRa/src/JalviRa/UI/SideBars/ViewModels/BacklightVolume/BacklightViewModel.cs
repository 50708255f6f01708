/*
 * Keeps the screen backlight level and the auto-light switch in step between the UI and the Udi
 * service. A user change to Backlight or AutoLight is sent to the service, and backlight writes go
 * through a reentrancy task. Values coming from the service, from the first read or from change
 * handlers, are applied through SetValueFromUdiToUser, which raises _isReceivingFromUdi so the
 * setters do not send them back. While a user write is pending, _isSettingFromUser makes the
 * change handlers ignore incoming notifications. UpdateDataAsync registers those handlers and
 * reads the current level, and IsBacklightEnabled records whether that read produced a value.
 */
using System;
using ReactiveUI;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Threading;
using DotNetCampus.Logging;
using JalviRa.Apis.Services.Udi;

namespace JalviRa.UI.SideBars.ViewModels.BacklightVolume;

/// <summary>
/// 背光
/// </summary>
public class BacklightViewModel : ReactiveObject
{
    /// <summary>
    /// Every user change to Backlight reaches the service through this task, which calls
    /// OnSettingBacklightValueRequired.
    /// </summary>
    private readonly dotnetCampus.Threading.Reentrancy.KeepLastReentrancyTask<int, bool> _setBacklightTask;

    /// <summary>
    /// True only while SetValueFromUdiToUser runs a setter; the setters check it to tell service
    /// values apart from user input.
    /// </summary>
    private bool _isReceivingFromUdi;
    /// <summary>
    /// Set before a user write starts and cleared when that write's task completes; while it is
    /// true, OnBacklightChanged and OnAutoLightChanged drop notifications.
    /// </summary>
    private bool _isSettingFromUser;

    public BacklightViewModel()
    {
        _setBacklightTask = new dotnetCampus.Threading.Reentrancy.KeepLastReentrancyTask<int, bool>(
            OnSettingBacklightValueRequired,
            true);
    }

    private int _backlight;

    public int Backlight
    {
        get => _backlight;
        set
        {
            // The write below runs even when the value did not change, because the result of
            // RaiseAndSetIfChanged is not checked.
            this.RaiseAndSetIfChanged(ref _backlight, value);

            if (!_isReceivingFromUdi)
            {
                _isSettingFromUser = true;
                // ContinueWith runs whether the write succeeds or throws, so the flag is cleared
                // in both cases.
                _setBacklightTask.InvokeAsync(value)
                    // 将 _isSettingFromUser 的修改移到详细逻辑中，这样当代码不运行到异步语句时，不会进入此语句
                    // 避免设置从 Udi 到用户后立刻修改 _isSettingFromUser 为 false
                    .ContinueWith(t => _isSettingFromUser = false);
            }
        }
    }

    private bool _autoLight;

    public bool AutoLight
    {
        get => _autoLight;
        set
        {
            this.RaiseAndSetIfChanged(ref _autoLight, value);

            if (!_isReceivingFromUdi)
            {
                _isSettingFromUser = true;
                // Unlike Backlight, each toggle is sent directly to the service with no reentrancy
                // task in between.
                JalviRa.Apis.Esb.UdiClient.SetEnableAsync(
                        "/v1/picture/autolight/enable",
                        value
                    )
                    .AsTask()
                    // 将 _isSettingFromUser 的修改移到详细逻辑中，这样当代码不运行到异步语句时，不会进入此语句
                    // 避免设置从 Udi 到用户后立刻修改 _isSettingFromUser 为 false
                    .ContinueWith(t => _isSettingFromUser = false);
            }
        }
    }

    private bool _isBacklightEnabled = true;
    public bool IsBacklightEnabled
    {
        get => _isBacklightEnabled;
        private set => this.RaiseAndSetIfChanged(ref _isBacklightEnabled, value);
    }

    public async Task UpdateDataAsync()
    {
        if (Design.IsDesignMode)
        {
            Backlight = 70;
            return;
        }

        // 在 UI 线程上设置就不用加锁了
        Dispatcher.UIThread.CheckAccess();

        var client = JalviRa.Apis.Esb.UdiClient;

        try
        {
            // The handlers are added before the first read, so a change the service reports during
            // that read is still handled.
            client.AddValueHandler("/v1/picture/backlight/current", OnBacklightChanged);
            client.AddEnableHandler("/v1/picture/autolight/enable", OnAutoLightChanged);

            var backlightValue = await client.GetValueAsync(
                "/v1/picture/backlight/current");

            // A missing value, or an exception caught below, disables the backlight control.
            // AutoLight is not read here; BugfixUpdateAutoLightAsync reads it.
            if (backlightValue.HasValue)
            {
                var value = backlightValue.Value;
                SetValueFromUdiToUser(() => Backlight = value);
                IsBacklightEnabled = true;

            }
            else IsBacklightEnabled = false;
        }
        catch (Exception e)
        {
            IsBacklightEnabled = false;
            Log.Error("[Backlight] UpdateDataAsync failed.", e);
        }
    }

    /// <summary>
    /// A missing service value becomes false through GetValueOrDefault. Exceptions are swallowed,
    /// so on failure AutoLight keeps its previous value.
    /// </summary>
    public async Task BugfixUpdateAutoLightAsync()
    {
        try
        {
            var autoLight = await JalviRa.Apis.Esb.UdiClient.GetEnableAsync(
                "/v1/picture/autolight/enable");
            var value = autoLight.GetValueOrDefault();
            SetValueFromUdiToUser(() => AutoLight = value);
        }
        catch
        {
        }
    }

    private void OnBacklightChanged(int? value)
    {
        //跳过用户设置状态
        if (_isSettingFromUser) return;

        if (value != null)
        {
            SetValueFromUdiToUser(() => Backlight = value.Value);
        }
    }

    private void OnAutoLightChanged(bool? enable)
    {
        //跳过用户设置状态
        if (_isSettingFromUser) return;

        if (enable != null)
        {
            SetValueFromUdiToUser(() => AutoLight = enable.Value);
        }
    }

    /// <summary>
    /// On the UI thread the setter runs at once; from any other thread it is posted to the UI
    /// thread. Either way, the flag is set and read on one thread. The finally block resets the
    /// flag even if the setter throws.
    /// </summary>
    private void SetValueFromUdiToUser(System.Action setter)
    {
        void DoSetter()
        {
            _isReceivingFromUdi = true;
            try
            {
                setter();
            }
            finally
            {
                _isReceivingFromUdi = false;
            }
        }

        if (Dispatcher.UIThread.CheckAccess())
        {
            DoSetter();
        }
        else
        {
            // 当前我测了 UpdateDataAsync 时就是在 UI 线程，所以这里就不用 InvokeAync 了，此处用 Post 模拟一下 ReentrancyTask 里面的场景
            Dispatcher.UIThread.Post(DoSetter);
        }
    }

    /// <summary>
    /// Returns true only after the service call completes; an exception from SetValueAsync faults
    /// the returned task instead.
    /// </summary>
    private async Task<bool> OnSettingBacklightValueRequired(int value)
    {
        await JalviRa.Apis.Esb.UdiClient.SetValueAsync(
            "/v1/picture/backlight/current",
            value
        );
        return true;
    }
}
