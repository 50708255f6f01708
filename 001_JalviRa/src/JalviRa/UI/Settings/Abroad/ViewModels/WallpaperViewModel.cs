/*
 * Builds the wallpaper settings page's list of tiles and applies the chosen one by posting its
 * local file path to a local service endpoint. The constructor creates one command, hands it to
 * every tile, then fills the list with a file-picker tile followed by the PNG files found in the
 * startup folder's wallpaper directory. Running the command with a tile posts that tile's path,
 * reports an analytics event and shows a toast for success or failure.
 */
using System;
using System.IO;
using System.Linq;
using System.Reactive.Threading.Tasks;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Windows.Input;
using Avalonia;
using Avalonia.Controls;
using JalviRa.Apis;
using JalviRa.Apis.Services;
using JalviRa.Apis.Services.Foundation;
using JalviRa.Framework.Mvvm;
using JalviRa.UI.Settings.ViewModels;
using JalviRa.UI.SideBars.Views.Dialogs;
using ReactiveUI;
using ObservableCollection = JalviRa.Framework.Mvvm.ObservableCollection<JalviRa.UI.Settings.ViewModels.WallpaperItemViewModelBase>;
using FridayConfig = JalviRa.Apis.Services.Foundation.FridayConfig;

namespace JalviRa.UI.Settings.Abroad.ViewModels;

public class WallpaperViewModel : ViewModelBase
{
    /// <summary>
    /// Resolved against the application startup path; written with a Windows backslash separator.
    /// </summary>
    private const string WallpaperPath = "Assets\\WallPapers";

    public ObservableCollection WallpaperItems { get; } = new ObservableCollection();

    public ICommand SelectWallpaperCommand { get; }

    public WallpaperViewModel()
    {
        SelectWallpaperCommand = ReactiveCommand.CreateFromTask<WallpaperItemViewModelBase>(SetWallpaperAsync);
        InitWallpaperItems();
    }

    private void InitWallpaperItems()
    {
        // One UIProperties instance is shared by every tile.
        var uiProperties = new UIProperties
        {
            Width = 194,
            Height = 110,
            Margin = new Thickness(24, 10),
            Radius = new CornerRadius(6)
        };
        // Added first, so the picker tile is always at index 0 and preset tiles start at index 1.
        WallpaperItems.Add(new SelectFileWallpaperItemViewModel(SelectWallpaperCommand, uiProperties));

        var wallpaperFullPath = Path.Combine(Esb.Path.ApplicationStartupPath, WallpaperPath);
        if (Directory.Exists(wallpaperFullPath))
        {
            var directory = new DirectoryInfo(wallpaperFullPath);
            // Only top-level PNG files are listed, sorted by name so their order is stable.
            var pngFiles = directory.GetFiles("*.png").OrderBy(f => f.Name).ToList();
            foreach (var pngFile in pngFiles)
            {
                var path = pngFile.FullName;
                // The tile displays the PNG in the top folder, but the path it posts is a
                // same-named file in the Origin subfolder, whose existence is not checked.
                var originPath = Path.Combine(wallpaperFullPath, "Origin", pngFile.Name);
                WallpaperItems.Add(new WallpaperItemViewModel(
                    pngFile.Name,
                    string.Empty,
                    path,
                    path,
                    SelectWallpaperCommand,
                    uiProperties)
                {
                    LocalUrl = originPath
                });
            }
        }
    }

    private async Task SetWallpaperAsync(WallpaperItemViewModelBase wallpaperItem)
    {
        wallpaperItem.IsLoading = true;
        try
        {
            switch (wallpaperItem)
            {
                case WallpaperItemViewModel wallpaper:
                {
                    await Esb.UdiClient.PostJsonAsync("/v1/seewoiip/service/wallpaper/setWallpaper", new JsonObject
                    {
                        ["localUrl"] = wallpaper.LocalUrl
                    });
                    // For example, the first sorted PNG sits at index 1, so it is reported as
                    // number 2.
                    var index = WallpaperItems.IndexOf(wallpaper) + 1;
                    FridayConfig.EventReportAction.ReportEvent("settings_wallpaper_page_preset_set", new(("wallpaper_number", index)));
                    break;
                }

                case SelectFileWallpaperItemViewModel:
                {
                    var filePath = await Interactions.SelectFile.Handle(System.Reactive.Unit.Default).ToTask();
                    // A cancelled or empty pick returns without any toast, and finally still
                    // clears IsLoading.
                    if (string.IsNullOrEmpty(filePath))
                    {
                        return;
                    }

                    await Esb.UdiClient.PostJsonAsync("/v1/seewoiip/service/wallpaper/setWallpaper", new JsonObject
                    {
                        ["localUrl"] = filePath
                    });
                    FridayConfig.EventReportAction.ReportEvent("settings_wallpaper_page_customize_set", new(0));
                    break;
                }

                default:
                    // Thrown inside the try, so it ends in the orange failure toast.
                    throw new NotSupportedException("不支持的壁纸类型");
            }

            new ToastWindow("设置壁纸成功").Show();
        }
        catch (Exception)
        {
            new ToastWindow("设置壁纸失败", Apis.Services.SideBarActions.TipColor.Orange).Show();
        }
        finally
        {
            wallpaperItem.IsLoading = false;
        }
    }
}
