/*
 * Wraps a list of wallpaper records under a single Result property.
 */
using System.Collections.Generic;

namespace JalviRa.UI.Settings.ViewModels
{
    record WallpaperResultModel(List<WallpaperModel> Result);
}
