/*
 * Builds the settings text tree. The root interface holds one direct string, Title, and eight
 * child groups. The About group nests two more groups, JoinUserExperiencePlan and
 * ExitUserExperiencePlan. Each leaf is a get-only LocalizedString, so a caller reaches a text by
 * chaining properties, as in About.JoinUserExperiencePlan.Accept. Every group property must return
 * a non-null instance for such a chain to work. Menu has its own Update, Tools, Startup,
 * DisplayMode, BottomBar, Apps and About strings. These are plain strings, separate from the
 * root's group properties of the same names.
 */
using System.ComponentModel;

namespace dotnetCampus.Localizations;

[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_Settings
{
    ILocalizedValues_Settings_Update Update { get; }
    ILocalizedValues_Settings_Tools Tools { get; }
    LocalizedString Title { get; }
    ILocalizedValues_Settings_Startup Startup { get; }
    ILocalizedValues_Settings_Menu Menu { get; }
    ILocalizedValues_Settings_DisplayMode DisplayMode { get; }
    ILocalizedValues_Settings_BottomBar BottomBar { get; }
    ILocalizedValues_Settings_Apps Apps { get; }
    ILocalizedValues_Settings_About About { get; }
}

[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_Settings_About
{
    LocalizedString UserExperiencePlanTip2 { get; }
    LocalizedString UserExperiencePlanTip { get; }
    LocalizedString UserExperiencePlan { get; }
    LocalizedString TermsOfService { get; }
    LocalizedString PrivacyPolicy { get; }
    /// <summary>
    /// About mixes leaves and branches. UserExperiencePlan and its two tips are plain strings,
    /// while the join and exit members return groups.
    /// </summary>
    ILocalizedValues_Settings_About_JoinUserExperiencePlan JoinUserExperiencePlan { get; }
    LocalizedString Feedback { get; }
    ILocalizedValues_Settings_About_ExitUserExperiencePlan ExitUserExperiencePlan { get; }
}

[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_Settings_About_ExitUserExperiencePlan
{
    /// <summary>
    /// This Title and the one in JoinUserExperiencePlan are distinct members, each with its own
    /// text.
    /// </summary>
    LocalizedString Title { get; }
    LocalizedString Quit { get; }
    LocalizedString Cancel { get; }
}

[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_Settings_About_JoinUserExperiencePlan
{
    LocalizedString Title { get; }
    LocalizedString Reject { get; }
    LocalizedString Accept { get; }
}

[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_Settings_Apps
{
    /// <summary>
    /// Tools also declares RestoreDefault. The two are separate members, so each screen's text can
    /// differ.
    /// </summary>
    LocalizedString RestoreDefault { get; }
    LocalizedString PinnedApps { get; }
    LocalizedString AllApps { get; }
}

[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_Settings_BottomBar
{
    LocalizedString WindowsEntry { get; }
    LocalizedString AllAppsEntry { get; }
}

[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_Settings_DisplayMode
{
    LocalizedString Simple { get; }
    LocalizedString SidebarMode { get; }
    LocalizedString Sidebar { get; }
    LocalizedString General { get; }
    LocalizedString FloatCompass { get; }
}

[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_Settings_Menu
{
    LocalizedString Wallpaper { get; }
    LocalizedString Update { get; }
    LocalizedString Tools { get; }
    LocalizedString System { get; }
    LocalizedString Startup { get; }
    LocalizedString Sidebar { get; }
    LocalizedString DisplayMode { get; }
    LocalizedString DesktopAssistant { get; }
    LocalizedString BottomBar { get; }
    LocalizedString Apps { get; }
    LocalizedString About { get; }
}

[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_Settings_Startup
{
    LocalizedString WindowsDesktop { get; }
    LocalizedString FullScreenLauncher { get; }
    LocalizedString DesktopAssistantAutoStartAtBoot { get; }
    LocalizedString DefaultDesktop { get; }
}

[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_Settings_Tools
{
    LocalizedString RestoreDefault { get; }
    LocalizedString MoreTools { get; }
    LocalizedString AddedTools { get; }
}

[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_Settings_Update
{
    LocalizedString VersionInformation { get; }
    LocalizedString CheckForUpdates { get; }
    LocalizedString AssistantNotFound { get; }
}
