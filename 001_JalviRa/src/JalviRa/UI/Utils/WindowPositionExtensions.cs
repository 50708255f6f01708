/*
 * Computes pixel positions for windows docked to the left or right edge of a screen's corrected
 * working area. Window sizes are in device-independent units and are multiplied by the screen
 * scaling before they are combined with pixel coordinates. CalculateAlignedPosition combines the
 * aligned X with a vertically centred Y plus an optional configured offset.
 * CalculateAlignedPositionYByRelativeY instead clamps a requested Y between two margins of 72
 * scaled units.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Layout;
using Avalonia.Platform;
using DotNetCampus.Logging;

namespace JalviRa.UI.Utils;

/// <summary>
/// 窗口坐标拓展。
/// </summary>
public static class WindowPositionExtensions
{
	/// <summary>
	/// 计算窗口的坐标。
	/// </summary>
	/// <param name="window"></param>
	/// <param name="screen">当前窗口所属的屏幕。注意，窗口的屏幕可能会变化，请用 <see cref="WindowExtensions.WatchScreenSizeScaleChanged"/> 监听屏幕变化。</param>
	/// <param name="alignment">对齐的方式。将目标窗口的 X 坐标对齐到屏幕的左侧或右侧。</param>
    public static PixelPoint CalculateAlignedPosition(this Window window, Screen screen, HorizontalAlignment alignment)
	{
		PixelRect workingArea = screen.BugfixGetWorkingArea();
		int x = window.CalculateAlignedX(screen, alignment);

		// 垂直方向上居中
		int y = workingArea.Y + (workingArea.Height - (int) Math.Round(window.Height * screen.Scaling)) / 2;

		// 应用自定义偏移量
		int customOffsetY = TryGetCustomOffsetY();
		if (customOffsetY != 0)
		{
			// The offset is scaled like the window height, so a configured 20 at scaling 1.5 moves
			// the window down by 30 pixels.
			y += (int) (customOffsetY * screen.Scaling);
		}
		Log.Debug($"[App] {window.GetType().Name}:{window.Width}x{window.Height}_{window.DesktopScaling}_{screen.Scaling} workingArea:{workingArea.Width}x{workingArea.Height} x={x}, y={y}, customOffsetY={customOffsetY}");

		return new PixelPoint(x, y);
	}

	private static int TryGetCustomOffsetY()
	{
		// A missing, blank or non-integer setting yields 0, which leaves the centred position
		// unchanged.
		string value = ClientEdition.Current.Properties.SideToggleBarOffsetY;
		if (string.IsNullOrWhiteSpace(value))
		{
			return 0;
		}
		if (int.TryParse(value, out int offset))
		{
			return offset;
		}
        
		return 0;
	}

	/// <inheritdoc cref="CalculateAlignedPosition"/>
	public static int CalculateAlignedPositionYByRelativeY(this Window window, Screen screen, int relativeY)
	{
		PixelRect workingArea = screen.BugfixGetWorkingArea();
		int visibleHeightPadding = (int) Math.Round(72 * screen.Scaling);
		int visibleHeight = visibleHeightPadding;

		int top = workingArea.Y + visibleHeight;
		int bottom = workingArea.Bottom - (int) Math.Round(window.Height * screen.Scaling) - visibleHeightPadding;

		// The window cannot fit between the two margins, so it is centred, and a result above the
		// working area is clamped to its top.
		if (top > bottom)
		{
			// 不够高，还是居中对待
			return Math.Max(workingArea.Y, (top + bottom) / 2);
		}
		// Example at scaling 1, with working area Y 0, bottom 1080 and window height 400: top is
		// 72 and bottom is 1080 - 400 - 72 = 608, so a requested 700 becomes 608.
		return Math.Clamp(relativeY, top, bottom);
	}

	/// <inheritdoc cref="CalculateAlignedPosition"/>
	public static int CalculateAlignedX(this Window window, Screen screen, HorizontalAlignment alignment)
	{
		// 水平方向上的对齐
		int x = alignment switch
		{
			HorizontalAlignment.Left => screen.BugfixGetWorkingArea().X,
			HorizontalAlignment.Right => screen.BugfixGetWorkingArea().Right -
			                             (int) Math.Round(window.Width * screen.Scaling),
			_ => throw new ArgumentOutOfRangeException(nameof(alignment), alignment, null),
		};
		return x;
	}
}
