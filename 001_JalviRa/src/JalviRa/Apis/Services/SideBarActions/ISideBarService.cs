/*
 * Contract for showing and hiding the side bar and its toggle windows. It reports visibility
 * changes through an event and supplies a shared default for the UI scale factor.
 */
using System.Linq;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Sytazo;
using JalviRa.UI;
using JalviRa.UI.Utils;

namespace JalviRa.Apis.Services.SideBarActions;

public interface ISideBarService
{
    SideBarAlignment CurrentAlignment { get; }

    Task ShowAsync();

    Task HideAsync(WindowHideOptions? options = null);

    void ShowSideToggleWindows();

    void HideSideToggleWindows();

    event ValueChangedEventHandler<bool>? IsSideBarVisibleChanged;

    /// <summary>
    /// 根据所在屏幕的竖直分辨率求出UI的缩放比例系数。
    /// </summary>
    public double CurrentUIScaleToPixel
    {
        // This is a default interface member, so every implementer gets this getter unless it
        // provides its own.
        get
        {
            // The scale is computed only when Esb.App is set; otherwise the getter falls through
            // to the constant 1.
            if (Esb.App is { } appLifetime)
            {
                // 先尝试从 MainWindow 获取 Screen
                if (appLifetime.Windows.OfType<MainWindow>().FirstOrDefault() is { } mainWindow)
                {
                    // The scale is screen height over 1080, so a 2160-pixel-high screen yields 2.0
                    // and a 720-pixel-high screen yields about 0.667.
                    return mainWindow.SafeGetScreen().Bounds.Height / 1080d;
                }
                // 退而求其次从 MainWindow 获取 Screen
                else if (appLifetime.MainWindow is { } mainWindow2 &&
                    mainWindow2.SafeGetScreen() is { } screen2)
                {
                    // This branch is reached only when no MainWindow-typed window is open and the
                    // lifetime's MainWindow returns a non-null screen.
                    return screen2.Bounds.Height / 1080d;
                }
            }
            // With no usable window or screen, the UI is treated as unscaled.
            return 1; // 默认值
        }
    }
}
