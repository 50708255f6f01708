/*
 * Holds four localized toast texts. The limits in the member names exist only as text, and nothing
 * in this interface enforces them.
 */
using System.ComponentModel;

namespace dotnetCampus.Localizations;

[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_Toast
{
    LocalizedString UpToTwentyFourMiniAppsMost { get; }
    LocalizedString UpToFifteenMiniAppsMost { get; }
    LocalizedString RestoreDefaultSuccess { get; }
    LocalizedString PinnedThreeAppsMost { get; }
}
