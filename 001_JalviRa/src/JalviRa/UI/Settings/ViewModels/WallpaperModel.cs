/*
 * Immutable record describing one wallpaper by its id, full image URL and two thumbnails.
 */
using System.Text.Json.Serialization;

namespace JalviRa.UI.Settings.ViewModels
{
    record WallpaperModel(string Uuid, string Url, string Thumbnail, string HoverThumbnail);
}
