/*
 * Wraps a callback that receives the new visibility whenever the assigned Provider raises
 * IsSideBarVisibleChanged; replacing or clearing Provider moves or drops the subscription.
 */
using System;
using Sytazo;
using JalviRa.Apis.Services.SideBarActions;

namespace JalviRa.UI.SideBars.Views.Core;

/// <summary>
/// 可以接收 <see cref="ISideBarService.IsSideBarVisibleChanged"/> 的监听器。
/// </summary>
public sealed class SideBarVisibleReceiver
{
    public SideBarVisibleReceiver(Action<bool> isVisibleChangedAction)
    {
        _isVisibleChanged = isVisibleChangedAction;
    }

    private readonly Action<bool> _isVisibleChanged;

    private ISideBarService? _provider;
    public ISideBarService? Provider
    {
        get => _provider;
        set
        {
            // Reassigning the same provider does nothing, so the handler is never attached twice.
            if (_provider == value)
            {
                return;
            }

            if (_provider != null)
            {
                _provider.IsSideBarVisibleChanged -= OnSideBarVisibleChanged;
            }

            _provider = value;
            if (value != null)
            {
                value.IsSideBarVisibleChanged += OnSideBarVisibleChanged;
            }
        }
    }

    private void OnSideBarVisibleChanged(object? sender, ValueChangeEventArgs<bool> e)
    {
        // In the designer events are ignored, so previews never run the callback.
        if (Avalonia.Controls.Design.IsDesignMode)
        {
            return;
        }
        _isVisibleChanged(e.NewValue);
    }
}
