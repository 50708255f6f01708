/*
 * Provides window extensions that rely on the platform window and its current screen. The screen
 * watcher keeps the last bounds and scaling in captured locals. ScalingChanged from the window and
 * ScreenChanged from ScreenResolutionListener both queue the same 500 ms delay task, whose
 * callback rereads the screen on the UI thread and calls screenChanged only when the bounds or the
 * scaling differ. ShowAsync turns the Closed event into an awaitable task.
 * SetWindowNonClickThrough removes click-through using X11 input shapes on Linux and extended
 * window styles on Windows.
 */
using System;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Platform;
using Avalonia.Threading;
using dotnetCampus.Threading.Reentrancy;
using JalviRa.Native.Linux.NativeHelpers;
using JalviRa.Native.Linux.NativeWrappers;
using JalviRa.Utils;
using Lsj.Util.Win32;
using Lsj.Util.Win32.Enums;

namespace JalviRa.UI.Utils;

/// <summary>
/// 对初始化之后就可以访问的拓展。
/// </summary>
public static class WindowExtensions
{
	/// <summary>
	/// 当屏幕发生拔插后，尝试修改工作区域。
	/// </summary>
	public static PixelRect BugfixGetWorkingArea(this Screen screen)
	{
		(PixelRect bounds, PixelRect workingArea) = (screen.Bounds, screen.WorkingArea);
		// Bounds are returned only when both width and height differ from the working area; if
		// just one side differs, the working area is kept. For example, 1920x1080 against
		// 1920x1040 keeps the working area, while 1920x1080 against 1280x720 returns the bounds.
		return bounds.Width != workingArea.Width && bounds.Height != workingArea.Height
			? bounds
			: workingArea;
	}

	/// <summary>
	/// 监视窗口可用尺寸发生变化。
	/// </summary>
	public static void WatchScreenSizeScaleChanged(this Window window, Action screenChanged)
	{
		(PixelRect lastBounds, double lastScaling) = GetScreenBoundsScaling(window);
		DelayReentrancyTask<PixelRect, bool> updateScalingTask = new(OnScreenChanged,
			TimeSpan.FromMilliseconds(500));

		window.ScalingChanged -= OnWindowScreenScalingChanged;
		window.ScalingChanged += OnWindowScreenScalingChanged;

		ScreenResolutionListener.UIThread.ScreenChanged -= OnScreenResolutionChanged;
		ScreenResolutionListener.UIThread.ScreenChanged += OnScreenResolutionChanged;
		return;

		async Task<bool> OnScreenChanged(PixelRect t)
		{
			await Dispatcher.UIThread.InvokeAsync(() =>
			{
				(PixelRect bounds, double scaling) = GetScreenBoundsScaling(window);
				// A default rectangle means the call came from the window's ScalingChanged event,
				// so the bounds of the window's own screen are used; otherwise the rectangle
				// carried by the resolution event is used.
				bounds = t == default ? bounds : t;
				if (bounds != lastBounds || !Equals(scaling, lastScaling))
				{
					lastBounds = bounds;
					lastScaling = scaling;
					screenChanged();
				}
			});
			return true;
		}

		void OnWindowScreenScalingChanged(object? sender, EventArgs e)
		{
			updateScalingTask.InvokeAsync(default);
		}

		void OnScreenResolutionChanged(object? sender, PixelRect e)
		{
			updateScalingTask.InvokeAsync(e);
		}
	}

	internal static (PixelRect bounds, double scaling) GetScreenBoundsScaling(Window window)
	{
		Screen? currentScreen = window.SafeGetScreen();
		return (currentScreen.Bounds, currentScreen.Scaling);
	}

	/// <summary>
	/// 监听窗口的激活状态发生变化的整个过程。新状态可以保证是串行的。
	/// </summary>
	/// <remarks>Linux 上窗口显示时的激活状态变化：True/False/True。我们不关心中间的 False，因此至少需要看到最终的 True 后才报告给外界。</remarks>
	public static void WatchActivationChanged(this Window window, Action<bool> activationChanged)
	{
		WindowActivationSequence watcher = new(window, activationChanged);
		watcher.Watch();
	}

	/// <summary>
	/// 显示窗口。
	/// <para>异步方法保证窗口关闭之后才完成。</para>
	/// </summary>
	/// <param name="window"></param>
	/// <param name="owner">如果此参数不为空，那么窗口会以该窗口作为所属窗口显示。</param>
	public static Task ShowAsync(this Window window, Window? owner = null)
	{
		TaskCompletionSource taskCompletionSource = new();
		if (owner is not null)
		{
			window.Show(owner);
		}
		else
		{
			window.Show();
		}

		// The task completes only after Closed fires. The handler unsubscribes itself, so the
		// window keeps no reference to the completion source afterwards.
		window.Closed += OnClosed;
		return taskCompletionSource.Task;

		void OnClosed(object? sender, EventArgs e)
		{
			window.Closed -= OnClosed;
			taskCompletionSource.SetResult();
		}
	}

	/// <summary>
	/// 取消窗口的点击穿透，使整个窗口重新接收输入（与简约模式只保留侧边条可点击相对）。
	/// </summary>
	public static unsafe void SetWindowNonClickThrough(this Window window)
	{
		if (window.TryGetPlatformHandle() is not { } handle)
		{
			return;
		}

		if (OperatingSystem.IsLinux())
		{
			// The X input shape is set back to one rectangle over the whole window.
			using var display = XDisplay.Open();
			// Client size is in device-independent units, so it is multiplied by RenderScaling to
			// get the pixel rectangle the input shape needs.
			var size = PixelSize.FromSize(window.ClientSize, window.RenderScaling);
			var rectangle = new XLib.XRectangle { x = 0, y = 0, width = (ushort)size.Width, height = (ushort)size.Height };
			XLib.XShapeCombineRectangles((nint)display, handle.Handle, XLib.ShapeKind.Input, 0, 0, &rectangle, 1, XLib.ShapeOp.Set, XLib.Ordering.UnSorted);
		}
		else if (OperatingSystem.IsWindows())
		{
			// Only the WS_EX_TRANSPARENT bit is cleared and all other extended style bits are
			// kept; without that bit, clicks reach the window instead of passing through it.
			var exStyle = (int)(nint)User32.GetWindowLong(handle.Handle, GetWindowLongIndexes.GWL_EXSTYLE);
			User32.SetWindowLong(handle.Handle, GetWindowLongIndexes.GWL_EXSTYLE, (nint)(exStyle & ~(int)WindowStylesEx.WS_EX_TRANSPARENT));
		}
	}
}
