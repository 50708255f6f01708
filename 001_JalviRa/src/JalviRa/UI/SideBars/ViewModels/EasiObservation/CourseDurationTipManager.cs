/*
 * Shows a reminder dialog when a course reaches its current allowed duration, counted from a UTC
 * start time, and either extends that duration by a configured interval or ends the course. A
 * one-shot timer raises Elapsed on a thread pool thread, and the handler moves to the UI thread to
 * show the dialog. The reply then either rearms the timer or disposes it and runs the stop
 * callback. TryCloseDialog sets a flag that the handler checks after the dialog returns, and Stop
 * only disposes the timer.
 */
using System;
using System.Timers;
using Timer = System.Timers.Timer;
using Avalonia.Threading;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using JalviRa.Apis.Services.EasiObservation;
using JalviRa.Localizations;
using JalviRa.UI.SideBars.Views.Dialogs;
using JalviRa.UI.Utils;

namespace JalviRa.UI.SideBars.ViewModels.EasiObservation;

/// <summary>
/// 课堂时长管理
/// </summary>
internal class CourseDurationTipManager
{
    private readonly DateTime _courseStartUtcTime;
    private readonly long _courseMaxDuration; //最大课程时长
    private readonly long _tipInterval = Container.Current.EnsureGet<EasiObservationConfigurator>().CourseTipInterval; //间隔提示时间
    private readonly Action _stopAction;

    private readonly int _countDown =
        Container.Current.EnsureGet<EasiObservationConfigurator>().HintTime; //倒计时

    private readonly Timer _timer;
    private double _currentCourseDuration = Container.Current.EnsureGet<EasiObservationConfigurator>().DefaultCourseDuration; //当前课程时长

    private bool _isDialogClose;
    private EasiObservationConfirmDialog? _dialog;

    /// <summary>
    /// 课堂时长管理
    /// </summary>
    /// <param name="courseStartUtcTime"></param>
    /// <param name="courseMaxDuration">课程最大时长/分钟</param>
    /// <param name="stopAction">超时结束课程方法</param>
    public CourseDurationTipManager(DateTime courseStartUtcTime, long courseMaxDuration, Action stopAction)
    {
        _courseStartUtcTime = courseStartUtcTime;
        // A configured maximum, in minutes, takes precedence over the constructor argument
        // whenever it is non-null.
        _courseMaxDuration = Container.Current.EnsureGet<EasiObservationConfigurator>().CourseMaxDuration ?? courseMaxDuration;
        _stopAction = stopAction;

        // Example: start 10:00, default duration 40 minutes, now 10:15 gives 25 minutes, or
        // 1,500,000 ms; a start already past the duration goes negative and is clamped to 1 ms
        // below, so the dialog fires at once.
        var firstTipTime = (courseStartUtcTime.Add(TimeSpan.FromMinutes(_currentCourseDuration)) - DateTime.UtcNow).TotalMilliseconds;

        _timer = new Timer
        {
            Interval = Math.Max(firstTipTime, 1),
            AutoReset = false
        };
        _timer.Elapsed += TimerOnElapsed;
        _timer.Start();
    }

    public void TryCloseDialog()
    {
        _isDialogClose = true;
        _dialog?.Close();
    }

    public void Stop()
    {
        _timer.Stop();
        _timer.Dispose();
    }

    private void TimerOnElapsed(object? sender, ElapsedEventArgs e)
    {
        Dispatcher.UIThread.InvokeAsync(async () =>
        {
            DateTime now = DateTime.UtcNow;
            DateTime maxEndTime = _courseStartUtcTime.Add(TimeSpan.FromMinutes(_courseMaxDuration));

            // If one more extension would pass the maximum end, the dialog gets an empty delay
            // text, e.g. max 90, now at minute 80, interval 15 gives 95 > 90.
            if (now.Add(TimeSpan.FromMinutes(_tipInterval)) > maxEndTime)
            {
                _dialog = new EasiObservationConfirmDialog(
                            // ReSharper disable once CompositeFormatAsNonConstantString
                            Lang.Current.Confirm.EO.CourseDurationOverToStop.ToString(_currentCourseDuration),
                            string.Empty,
                            Lang.Current.Confirm.EO.StopImmediately,
                            _countDown);
            }
            else
            {
                _dialog= new EasiObservationConfirmDialog(
                            // ReSharper disable once CompositeFormatAsNonConstantString
                            Lang.Current.Confirm.EO.CourseDurationOverToStop.ToString(_currentCourseDuration),
                            // ReSharper disable once CompositeFormatAsNonConstantString
                            Lang.Current.Confirm.EO.DelayTime.ToString(_tipInterval),
                            Lang.Current.Confirm.EO.StopImmediately,
                            _countDown);
            }

            await _dialog.ShowAsync(null);

            // The timer is not rearmed here, and since AutoReset is false it stays idle.
            if (_isDialogClose)
            {
                return;
            }

            if (_dialog.ClickNormal)
            {
                _currentCourseDuration += _tipInterval;

                // The next time is measured from the course start, so time spent in the dialog is
                // not added on top; 40 + 15 puts the next tip at minute 55.
                var nextTipTime = (_courseStartUtcTime.Add(TimeSpan.FromMinutes(_currentCourseDuration)) - DateTime.UtcNow).TotalMilliseconds;

                _timer.Interval = Math.Max(nextTipTime, 1);
                _timer.Start();
            }
            else
            {
                // The timer is disposed before the stop callback runs.
                _timer.Stop();
                _timer.Dispose();

                _stopAction.Invoke();
            }
        });
    }
}
