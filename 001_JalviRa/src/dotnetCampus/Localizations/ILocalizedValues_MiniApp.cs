/*
 * Lists thirty localized strings in one flat interface with no child groups, so every member is a
 * direct get-only LocalizedString property. An implementation must supply all thirty. Adding a
 * member here requires a matching property in every implementing type, or it will not compile.
 */
using System.ComponentModel;

namespace dotnetCampus.Localizations;

[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_MiniApp
{
    LocalizedString ToAdd { get; }
    LocalizedString NoMiniAppsClickRightTopSettings { get; }
    LocalizedString WidgetDayLeft { get; }
    LocalizedString Upload { get; }
    LocalizedString Unknown { get; }
    LocalizedString Timer { get; }
    LocalizedString TaskManager { get; }
    LocalizedString SystemMonitor { get; }
    LocalizedString SystemDesktop { get; }
    LocalizedString Stopwatch { get; }
    LocalizedString Spotlight { get; }
    LocalizedString VelsatecDesktop { get; }
    LocalizedString ScreenShot { get; }
    LocalizedString RunCmd { get; }
    LocalizedString RollCall { get; }
    LocalizedString Record { get; }
    LocalizedString ProgramMinimize { get; }
    LocalizedString ProgramMaximize { get; }
    LocalizedString ProgramExit { get; }
    LocalizedString NoiseMeter { get; }
    LocalizedString Metronome { get; }
    LocalizedString Magnifier { get; }
    LocalizedString LuckyRandom { get; }
    LocalizedString Keyboard { get; }
    LocalizedString HalfScreen { get; }
    LocalizedString FrostScreen { get; }
    LocalizedString Folder { get; }
    LocalizedString Answer { get; }
    LocalizedString Annotation { get; }
    /// <summary>
    /// AllApps is also declared on ILocalizedValues_Handy and ILocalizedValues_Settings_Apps. Each
    /// is a distinct member, so each interface can carry its own text.
    /// </summary>
    LocalizedString AllApps { get; }
}
