/*
 * Lets a control drag its top-level side-bar window up and down, and keeps every SideToggleWindow
 * of the desktop lifetime vertically centred on that window as it moves. Setup waits for the
 * control's first attachment to the visual tree, when its top-level window can be reached. It then
 * starts an InputElementDragMove whose position setter applies the new Y and moves the toggle
 * windows along.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using JalviRa.UI.SideBars.Views;
using JalviRa.UI.SideBars.Views.Core;
using System;
using System.Linq;

namespace JalviRa.UI.Utils;

public static class MainWindowDragMoveExtensions
{
    /// <summary>
    /// 初始化侧栏主窗口的拖动逻辑。
    /// </summary>
    /// <param name="control"></param>
    public static void InitializeMainWindowDragMove(this Control control)
    {
        control.AttachedToVisualTree += OnAttachedToVisualTree;
        return;

        void OnAttachedToVisualTree(object? sender, VisualTreeAttachmentEventArgs e)
        {
            // Unsubscribing first makes the setup run only once, even if the control is detached
            // and attached again.
            control.AttachedToVisualTree -= OnAttachedToVisualTree;
            SetupDragMove();
        }

        void SetupDragMove()
        {
            var window = control.GetTopLevelWindow();


            // This is a direct cast, so any application lifetime other than a classic desktop one
            // throws here.
            var lifetime = (IClassicDesktopStyleApplicationLifetime)Application.Current!.ApplicationLifetime!;

            // 拖动条
            new InputElementDragMove(control, window)
            {
                // 避免 Windows 7 系统上轻微移动时发生 *灵异现象*
                DragThreshold = new VariousInputValue<int>(1, 1, 1),
                PixelPositionGetter = () => window.Position,
                PixelPositionSetter = p =>
                {

                    // 不能简单地设置窗口 Y ，因为该窗口的大小会变化，需要相对于窗口高度的一半进行上下移动。

                    // 保证左右贴合屏幕边缘

                    var screen = window.SafeGetScreen();
                    var workingArea = screen.BugfixGetWorkingArea();
                    var scaling = screen.Scaling;

                    // X is kept as it is; only Y follows the drag.
                    window.Position = new PixelPoint(window.Position.X,
                        window.CalculateAlignedPositionYByRelativeY(screen, p.Y));

                    // 移动 SideBox 时带动按钮跟随 使用
                    foreach (var childWindow in lifetime.Windows.OfType<SideToggleWindow>())
                    {
                        // Example: main window Y 100 px, heights 600 and 200 DIP, scaling 1.5
                        // gives 100 + 400 × 1.5 / 2 = 400 px, then it is clamped so the child
                        // stays inside the working area.
                        var newY = Math.Clamp(
                            window.Position.Y
                            // 这里需要加上父窗口和子窗口的高度差
                            + (int)((window.Height - childWindow.Height) * scaling / 2),
                            workingArea.Y,
                            // 这个窗口的 Height 使用的竖屏像素单位
                            workingArea.Bottom - (int)Math.Round(childWindow.Height * scaling)
                        );

                        // The child gets its Y as a fraction of the screen pixel height, e.g. 400
                        // / 1080 ≈ 0.37.
                        childWindow.UpdatePosition((newY * 1.0) / screen.Bounds.Height);
                    }
                }
            }.Start();
        }
    }
}
