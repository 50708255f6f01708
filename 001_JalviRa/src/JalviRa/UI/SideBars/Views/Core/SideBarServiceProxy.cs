/*
 * Acts as an ISideBarService that forwards every call to the real service last supplied and falls
 * back to defaults before one exists.
 */
using Sytazo;
using JalviRa.Apis.Services.SideBarActions;

namespace JalviRa.UI.SideBars.Views.Core;

/// <summary>
/// 总能正确响应的侧边栏服务代理。
/// </summary>
public class SideBarServiceProxy : ISideBarService
{
    private ISideBarService? _currentService;

    /// <summary>
    /// Without a real service, alignment is Left, show and hide return completed tasks, and the
    /// toggle-window calls do nothing.
    /// </summary>
    public SideBarAlignment CurrentAlignment => _currentService?.CurrentAlignment ?? SideBarAlignment.Left;
    public Task ShowAsync() => _currentService?.ShowAsync() ?? Task.CompletedTask;
    public Task HideAsync(WindowHideOptions? options = null) => _currentService?.HideAsync(options) ?? Task.CompletedTask;
    public void ShowSideToggleWindows() => _currentService?.ShowSideToggleWindows();
    public void HideSideToggleWindows() => _currentService?.HideSideToggleWindows();

    public event ValueChangedEventHandler<bool>? IsSideBarVisibleChanged;

    internal void UpdateRealService(ISideBarService service)
    {
        // Returning early for the same instance avoids attaching the handler to its event twice.
        if (_currentService == service)
        {
            return;
        }

        // Detaching from the old service first means only the current service's visibility changes
        // are re-raised, with the proxy as sender.
        if (_currentService != null)
        {
            _currentService.IsSideBarVisibleChanged -= OnSideBarVisibleChanged;
        }

        _currentService = service;

        if (service != null)
        {
            service.IsSideBarVisibleChanged += OnSideBarVisibleChanged;
        }
    }

    private void OnSideBarVisibleChanged(object? sender, ValueChangeEventArgs<bool> e)
    {
        IsSideBarVisibleChanged?.Invoke(this, e);
    }
}
