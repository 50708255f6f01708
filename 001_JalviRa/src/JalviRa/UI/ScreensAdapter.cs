/*
 * Decides which screens get side-bar windows and on which edge, returning a list that
 * WindowManager turns into windows. The list starts with the primary screen on both sides; when no
 * screen is marked primary, the first screen is used instead. HardwareRecognizer flags are checked
 * in order, so the future-model branch wins over the multi-device and generation-8 branches. The
 * future-model branch adds every other screen. The other two branches may swap that default for
 * screens matched through MultiScreensDisplayInfoHelper, and they log any display they cannot
 * match.
 */
using Avalonia.Platform;
using DotNetCampus.Logging;
using JalviRa.UI.SideBars.ViewModels;
using JalviRa.Utils;
using System.Collections.Generic;
using System.Linq;

namespace JalviRa.UI;

static class ScreensAdapter
{
    /// <summary>
    /// 得到每个屏幕中，侧边栏窗口的位置信息
    /// </summary>
    /// <param name="mainWindow"></param>
    /// <returns></returns>
    public static List<SideBarDisplayInfo> GetDisplayInfos(MainWindow mainWindow)
    {
        var allScreens = mainWindow.Screens;
        var all = allScreens.All;
        // First() throws when the screen list is empty; WindowManager.GetDisplayInfos catches that
        // and returns an empty list, which makes its caller retry.
        var primaryScreen = allScreens.Primary ?? all.First();

        // This single instance is the default entry and is also re-added as the fallback when a
        // multi-screen branch finds no matching screen.
        SideBarDisplayInfo fallbackPrimary = new()
        {
            Screen = primaryScreen,
            Location = SideBarLocation.Both
        };
        List<SideBarDisplayInfo> result = new()
        {
            fallbackPrimary
        };

        if (HardwareRecognizer.IsFutureModelDevice)
        {
            // 先实现：有几个屏幕就显示几个左右都有侧边窗，左边屏幕显示在左侧，右边屏幕显示在右侧
            foreach (Screen screen in all)
            {
                if (screen.Equals(primaryScreen))
                {
                    // 主屏不处理
                    continue;
                }

                // Example: with the primary at X=0, a screen at X=-1920 gets Left and one at
                // X=1920 gets Right; a screen with the same X, such as one stacked vertically,
                // gets Right.
                var location = screen.Bounds.X < primaryScreen.Bounds.X
                    ? SideBarLocation.Left
                    : SideBarLocation.Right;
                result.Add(new()
                {
                    Screen = screen,
                    Location = location,
                });
            }
        }
        else if (HardwareRecognizer.IsMultiDevice)
        {
            var displayInfos = MultiScreensDisplayInfoHelper.DisplayInfos;
            // If the DataContext is not a MainViewModel, the primary-only default is returned
            // unchanged.
            if (mainWindow.DataContext is MainViewModel viewModel)
            {
                if (viewModel.MultiScreen.IsMultiTeachingMode)
                {
                    // 多屏一体机逻辑
                    // 根据 displayInfos 中的信息（EDIDName 或者 MonitorRect）找到对应的 Screen
                    if (displayInfos != null)
                    {
                        // 有 display 信息，清空原来的主屏数据
                        result.Clear();
                        foreach (var displayInfo in displayInfos)
                        {
                            // Only displays whose EDID name passes IsMultiScreenDevice are
                            // considered; others are skipped without a log entry.
                            if (MultiScreensDisplayInfoHelper.IsMultiScreenDevice(displayInfo.EDIDName))
                            {
                                // Takes the first screen whose bounds match this display's monitor
                                // rect; two displays matching the same screen would add that
                                // screen twice.
                                var match = all.FirstOrDefault(d => MultiScreensDisplayInfoHelper.IsDisplayInfoEqualsMonitorRect(d, displayInfo));
                                if (match != null)
                                {
                                    result.Add(new()
                                    {
                                        Screen = match,
                                        Location = SideBarLocation.Both,
                                    });
                                }
                                else
                                {
                                    Log.Warn($"没有找到EDID名字为{displayInfo.EDIDName}的monitor!!");
                                }
                            }
                        }
                        // The list was cleared above, so an empty list here means no display
                        // matched; re-adding the default keeps the result non-empty.
                        if (result.Count == 0)
                        {
                            result.Add(fallbackPrimary);
                            Log.Warn($"[ScreenAdapter] 当前是多屏一体机且开启多屏教学模式，但是没找到对应EDID的屏幕，兜底只在主屏显示左右两侧的侧边窗口");
                        }
                    }
                }
                else
                {
                    // 多屏模式 - 只在拼接屏主屏显示侧边窗口
                    var primaryEdidName = MultiScreensDisplayInfoHelper.PrimaryEDIDName;
                    // A null or empty PrimaryEDIDName matches nothing, which leads to the warning
                    // below with the primary default kept.
                    var primaryDisplay = displayInfos?.FirstOrDefault(i => !string.IsNullOrEmpty(primaryEdidName) && i.EDIDName == primaryEdidName);
                    if (primaryDisplay != null)
                    {
                        var match = all.FirstOrDefault(d => MultiScreensDisplayInfoHelper.IsDisplayInfoEqualsMonitorRect(d, primaryDisplay));
                        if (match != null)
                        {
                            // The default is replaced only after a matching screen is found, so
                            // every failure path keeps the primary entry.
                            result.Clear();
                            result.Add(new()
                            {
                                Screen = match,
                                Location = SideBarLocation.Both,
                            });
                        }
                        else
                        {
                            Log.Warn($"找到 EDID 为：{primaryEdidName} 的主屏，但是没有找到匹配的 monitor");
                        }
                    }
                    else
                    {
                        Log.Warn($"当前主屏 EDID 为：{primaryEdidName}，没有找到匹配的显示器信息");
                    }
                }
            }
        }
        else if (HardwareRecognizer.IsGeneration8Device)
        {
            // 八代机联屏逻辑，类似多屏一体机，只在拼接屏主屏显示侧边窗口
            var displayInfos = MultiScreensDisplayInfoHelper.DisplayInfos;
            // With no display info, the primary default is kept and nothing is logged.
            if (displayInfos != null)
            {
                // 有 display 信息，清空原来的主屏数据
                result.Clear();
                foreach (var displayInfo in displayInfos)
                {
                    if (MultiScreensDisplayInfoHelper.IsMultiScreenDevice(displayInfo.EDIDName))
                    {
                        var match = all.FirstOrDefault(d => MultiScreensDisplayInfoHelper.IsDisplayInfoEqualsMonitorRect(d, displayInfo));
                        if (match != null)
                        {
                            result.Add(new()
                            {
                                Screen = match,
                                Location = SideBarLocation.Both,
                            });
                        }
                        else
                        {
                            Log.Warn($"没有找到EDID名字为{displayInfo.EDIDName}的monitor!!");
                        }
                    }
                }
                // Same guard as the teaching-mode branch: with no match after clearing, the
                // primary default is re-added so the list is never empty.
                if (result.Count == 0)
                {
                    result.Add(fallbackPrimary);
                    Log.Warn($"[ScreenAdapter] 当前是八代机，但是没找到多拼EDID的屏幕，因此只在主屏显示左右两侧的侧边窗口");
                }
            }
        }

        return result;
    }
}

/// <summary>
/// One placement decision; CreateAndShowWindow tests Left and Right separately with HasFlag and
/// creates one window per set flag.
/// </summary>
public class SideBarDisplayInfo
{
    public required Screen Screen { get; set; }
    public SideBarLocation Location { get; set; }
}
