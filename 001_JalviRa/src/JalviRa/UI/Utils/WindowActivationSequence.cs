/*
 * Turns a window's Activated and Deactivated events into a delayed activation callback. Each event
 * stores the newest state in _currentActivation and queues the shared 10 ms delay task. When that
 * task runs, it compares the newest state with the last reported one and calls the callback only
 * when they differ. A True/False/True burst while a window is shown therefore ends as at most one
 * report of True.
 */
using System;
using System.Threading.Tasks;
using Avalonia.Controls;
using dotnetCampus.Threading.Reentrancy;
using JalviRa.Utils;

namespace JalviRa.UI.Utils;

/// <summary>
/// 监听窗口激活状态的串行关系，并在必要时进行防抖处理。
/// </summary>
public class WindowActivationSequence
{
    private readonly Window _window;
    private readonly Action<bool>? _activationChanged;
    private readonly DelayReentrancyTask<int, int> _delayTask;

    /// <summary>
    /// Starts false, so a Deactivated event before any activation is never reported, while the
    /// first Activated event is.
    /// </summary>
    private bool _lastReportedActivation;
    private bool _currentActivation;

    public WindowActivationSequence(Window window, Action<bool>? activationChanged)
    {
        _window = window;
        _activationChanged = activationChanged;
        _delayTask = new
        (
            _ =>
            {
                // 如果出现快速的串行状态变化，则这个方法只会调用一次。
                TryToReportActivationChanged();
                return Task.FromResult(0);
            },
            TimeSpan.FromMilliseconds(10)
        );
    }

    public void Watch()
    {
        // Removing each handler before adding it keeps repeated Watch calls from subscribing
        // twice, which would queue the delay task twice per event.
        _window.Activated -= OnActivated;
        _window.Activated += OnActivated;
        _window.Deactivated -= OnDeactivated;
        _window.Deactivated += OnDeactivated;
    }

    private void OnActivated(object? sender, EventArgs e)
    {
        _currentActivation = true;
        _ = _delayTask.InvokeAsync(0);
    }

    private void OnDeactivated(object? sender, EventArgs e)
    {
        _currentActivation = false;
        _ = _delayTask.InvokeAsync(0);
    }

    private void TryToReportActivationChanged()
    {
        if (_lastReportedActivation != _currentActivation)
        {
            _lastReportedActivation = _currentActivation;
            _activationChanged?.Invoke(_currentActivation);
        }
    }
}
