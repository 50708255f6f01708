/*
 * Maps groups of the Lang text tree to localized-text interfaces. Each sealed class keeps the
 * ILocalizedStringProvider handed to its constructor. Its text properties call
 * LocalizedStringProviderExtensions.Get0 with that provider and a fixed dotted key. Because the
 * properties are expression-bodied, a lookup runs on every read, and none of these classes caches
 * any text. Groups with subgroups (SideBarSettings, Settings, Settings.About, School) build their
 * child objects in their constructors and pass down the same provider, so a whole subtree reads
 * from one provider. Each key is the group path without the "Lang." prefix plus the member name,
 * which is what ToString returns followed by that name.
 */
using System.ComponentModel;
using System.Diagnostics;

namespace dotnetCampus.Localizations
{
/// <summary>
/// The debugger shows the provider's IetfLanguageTag in brackets, read through the
/// LocalizedStringProvider property, then the group path with "???" in place of a member.
/// EditorBrowsable(Never) keeps the type out of editor completion lists.
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.Iot.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class ImmutableLocalizedValues_Iot : ILocalizedValues_Iot
{
    /// <summary>
    /// The provider is stored as given, with no null check. Every later read of More hands this
    /// same instance to Get0 with the key "Iot.More".
    /// </summary>
    public ImmutableLocalizedValues_Iot(ILocalizedStringProvider provider)
        {
            // This is the only place the field is assigned. The provider an instance reads from is
            // fixed for its lifetime; reading from another provider takes a new instance.
            __provider = provider;
        }

    // ToString()
    public override string ToString() => "Lang.Iot.";

    // LocalizedStringProvider
    public ILocalizedStringProvider LocalizedStringProvider => __provider;
    /// <summary>
    /// Backing field for LocalizedStringProvider. The text property reads through that property,
    /// not this field, so both paths give the same instance.
    /// </summary>
    ILocalizedStringProvider __provider;

    // More
    public LocalizedString More => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Iot.More");
}
/// <summary>
/// Same debugger display scheme as the other groups. The bracketed tag comes from whichever
/// provider this instance was built with.
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.MultiScreen.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class ImmutableLocalizedValues_MultiScreen : ILocalizedValues_MultiScreen
{
    /// <summary>
    /// This group has a single text entry, so the constructor only keeps the provider and builds no
    /// children.
    /// </summary>
    public ImmutableLocalizedValues_MultiScreen(ILocalizedStringProvider provider)
        {
            // The one key used here is "MultiScreen.OnlyOneScreenPleasePluginMoreScreen". It is
            // ToString's "Lang.MultiScreen." without the "Lang." prefix, plus the member name.
            __provider = provider;
        }

    // ToString()
    public override string ToString() => "Lang.MultiScreen.";

    // LocalizedStringProvider
    public ILocalizedStringProvider LocalizedStringProvider => __provider;
    /// <summary>
    /// This field is written only by the constructor above. Every property call in this class reads
    /// it back through LocalizedStringProvider.
    /// </summary>
    ILocalizedStringProvider __provider;

    // OnlyOneScreenPleasePluginMoreScreen
    public LocalizedString OnlyOneScreenPleasePluginMoreScreen => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "MultiScreen.OnlyOneScreenPleasePluginMoreScreen");
}
/// <summary>
/// Debugger display for the ThreeScreen group. Like the others, it evaluates the provider's
/// IetfLanguageTag when the object is inspected.
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.ThreeScreen.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class ImmutableLocalizedValues_ThreeScreen : ILocalizedValues_ThreeScreen
{
    /// <summary>
    /// ThreeScreen exposes six text entries and no subgroups, so one stored provider serves all six
    /// lookups.
    /// </summary>
    public ImmutableLocalizedValues_ThreeScreen(ILocalizedStringProvider provider)
        {
            // Each of the six properties calls Get0 afresh with this provider. Reading Clone twice
            // makes two Get0 calls with "ThreeScreen.Clone".
            __provider = provider;
        }

    // ToString()
    public override string ToString() => "Lang.ThreeScreen.";

    // LocalizedStringProvider
    public ILocalizedStringProvider LocalizedStringProvider => __provider;
    /// <summary>
    /// The field has no other writer in the class. All six ThreeScreen keys are resolved against
    /// this one provider.
    /// </summary>
    ILocalizedStringProvider __provider;

    // Clone
    public LocalizedString Clone => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "ThreeScreen.Clone");

    // Extend
    public LocalizedString Extend => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "ThreeScreen.Extend");

    // ScreenMode
    public LocalizedString ScreenMode => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "ThreeScreen.ScreenMode");

    // Switcher
    public LocalizedString Switcher => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "ThreeScreen.Switcher");

    // CrossScreenPlay
    public LocalizedString CrossScreenPlay => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "ThreeScreen.CrossScreenPlay");

    // BlackBoard
    public LocalizedString BlackBoard => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "ThreeScreen.BlackBoard");
}
/// <summary>
/// EasiNote5 and EasiNote5C declare the same member names with different key prefixes, so
/// their VersionLow and NotFound texts are looked up separately.
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.EasiNote5.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class ImmutableLocalizedValues_EasiNote5 : ILocalizedValues_EasiNote5
{
    /// <summary>
    /// EasiNote5 stores its provider the same way EasiNote5C does. The two classes differ only in
    /// the key prefix they pass to Get0.
    /// </summary>
    public ImmutableLocalizedValues_EasiNote5(ILocalizedStringProvider provider)
        {
            // After this assignment, VersionLow resolves "EasiNote5.VersionLow" and NotFound
            // resolves "EasiNote5.NotFound" against this provider.
            __provider = provider;
        }

    // ToString()
    public override string ToString() => "Lang.EasiNote5.";

    // LocalizedStringProvider
    public ILocalizedStringProvider LocalizedStringProvider => __provider;
    /// <summary>
    /// Backing field read by both EasiNote5 text properties through LocalizedStringProvider.
    /// </summary>
    ILocalizedStringProvider __provider;

    // VersionLow
    public LocalizedString VersionLow => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "EasiNote5.VersionLow");

    // NotFound
    public LocalizedString NotFound => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "EasiNote5.NotFound");
}
/// <summary>
/// The tag is shown in brackets, followed by "Lang.EasiNote5C.???". This tells the two look-alike
/// groups apart in the debugger.
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.EasiNote5C.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class ImmutableLocalizedValues_EasiNote5C : ILocalizedValues_EasiNote5C
{
    /// <summary>
    /// Same shape as the EasiNote5 constructor. A provider passed here yields keys that start with
    /// "EasiNote5C." instead.
    /// </summary>
    public ImmutableLocalizedValues_EasiNote5C(ILocalizedStringProvider provider)
        {
            // For example, NotFound on this instance calls Get0(provider, "EasiNote5C.NotFound"),
            // a different key from EasiNote5's "EasiNote5.NotFound".
            __provider = provider;
        }

    // ToString()
    public override string ToString() => "Lang.EasiNote5C.";

    // LocalizedStringProvider
    public ILocalizedStringProvider LocalizedStringProvider => __provider;
    /// <summary>
    /// The field is only set in the constructor. Both EasiNote5C properties go through it.
    /// </summary>
    ILocalizedStringProvider __provider;

    // VersionLow
    public LocalizedString VersionLow => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "EasiNote5C.VersionLow");

    // NotFound
    public LocalizedString NotFound => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "EasiNote5C.NotFound");
}
/// <summary>
/// Debugger display for HalfScreen, which holds a single text entry.
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.HalfScreen.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class ImmutableLocalizedValues_HalfScreen : ILocalizedValues_HalfScreen
{
    /// <summary>
    /// The provider is kept for the single key "HalfScreen.EnvironmentErrorCannotHalfScreen".
    /// </summary>
    public ImmutableLocalizedValues_HalfScreen(ILocalizedStringProvider provider)
        {
            // Plain assignment: no validation or copying happens here, so the instance shares
            // whatever provider object the caller passed.
            __provider = provider;
        }

    // ToString()
    public override string ToString() => "Lang.HalfScreen.";

    // LocalizedStringProvider
    public ILocalizedStringProvider LocalizedStringProvider => __provider;
    /// <summary>
    /// Field backing LocalizedStringProvider. It is also what the DebuggerDisplay expression
    /// reaches when reading IetfLanguageTag.
    /// </summary>
    ILocalizedStringProvider __provider;

    // EnvironmentErrorCannotHalfScreen
    public LocalizedString EnvironmentErrorCannotHalfScreen => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "HalfScreen.EnvironmentErrorCannotHalfScreen");
}
/// <summary>
/// Debugger display for Tips, a group with two entries and no children.
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.Tips.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class ImmutableLocalizedValues_Tips : ILocalizedValues_Tips
{
    /// <summary>
    /// Known and Hint are resolved later from this provider with the keys "Tips.Known" and
    /// "Tips.Hint".
    /// </summary>
    public ImmutableLocalizedValues_Tips(ILocalizedStringProvider provider)
        {
            // Assigned once. Both Tips lookups share this provider.
            __provider = provider;
        }

    // ToString()
    public override string ToString() => "Lang.Tips.";

    // LocalizedStringProvider
    public ILocalizedStringProvider LocalizedStringProvider => __provider;
    /// <summary>
    /// This field is the only state a Tips object holds.
    /// </summary>
    ILocalizedStringProvider __provider;

    // Known
    public LocalizedString Known => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Tips.Known");

    // Hint
    public LocalizedString Hint => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Tips.Hint");
}
/// <summary>
/// Debugger display for Toast, a leaf group with four entries.
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.Toast.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class ImmutableLocalizedValues_Toast : ILocalizedValues_Toast
{
    /// <summary>
    /// Toast has four text entries. Each read of one calls Get0 with this provider and a
    /// "Toast."-prefixed key.
    /// </summary>
    public ImmutableLocalizedValues_Toast(ILocalizedStringProvider provider)
        {
            // For example, PinnedThreeAppsMost passes "Toast.PinnedThreeAppsMost". The words in
            // the member names are part of the key string and are not values the code checks.
            __provider = provider;
        }

    // ToString()
    public override string ToString() => "Lang.Toast.";

    // LocalizedStringProvider
    public ILocalizedStringProvider LocalizedStringProvider => __provider;
    /// <summary>
    /// The Toast group keeps no other state than this provider reference.
    /// </summary>
    ILocalizedStringProvider __provider;

    // UpToTwentyFourMiniAppsMost
    public LocalizedString UpToTwentyFourMiniAppsMost => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Toast.UpToTwentyFourMiniAppsMost");

    // UpToFifteenMiniAppsMost
    public LocalizedString UpToFifteenMiniAppsMost => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Toast.UpToFifteenMiniAppsMost");

    // RestoreDefaultSuccess
    public LocalizedString RestoreDefaultSuccess => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Toast.RestoreDefaultSuccess");

    // PinnedThreeAppsMost
    public LocalizedString PinnedThreeAppsMost => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Toast.PinnedThreeAppsMost");
}
/// <summary>
/// Debugger display for SideBarSettings. This object holds only two child groups, while each child
/// holds its own entries.
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.SideBarSettings.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class ImmutableLocalizedValues_SideBarSettings : ILocalizedValues_SideBarSettings
{
    /// <summary>
    /// The constructor builds both child groups at once, so one SideBarSettings construction
    /// creates three objects, all sharing this provider.
    /// </summary>
    public ImmutableLocalizedValues_SideBarSettings(ILocalizedStringProvider provider)
        {
            // The provider is stored before the children are built. The children receive the
            // constructor argument directly, so they get the same instance either way.
            __provider = provider;
            // Desktop is a get-only auto-property. The child made here is the one returned on
            // every later access and cannot be replaced.
            Desktop = new ImmutableLocalizedValues_SideBarSettings_Desktop(provider);
            // The child type and its keys use the spelling "Activete". Its key
            // "SideBarSettings.Activete.ClassObservation" has to match that spelling exactly.
            Activete = new ImmutableLocalizedValues_SideBarSettings_Activete(provider);
        }

    // ToString()
    public override string ToString() => "Lang.SideBarSettings.";

    // LocalizedStringProvider
    public ILocalizedStringProvider LocalizedStringProvider => __provider;
    /// <summary>
    /// SideBarSettings itself has no text properties. The stored provider is exposed through
    /// LocalizedStringProvider and used by the debugger display.
    /// </summary>
    ILocalizedStringProvider __provider;

    // SideBarSettings/Desktop/
    public ILocalizedValues_SideBarSettings_Desktop Desktop { get; }

    // SideBarSettings/Activete/
    public ILocalizedValues_SideBarSettings_Activete Activete { get; }
}
/// <summary>
/// Debugger display for the nested group, shown as "Lang.SideBarSettings.Desktop.???" after the
/// tag.
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.SideBarSettings.Desktop.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class ImmutableLocalizedValues_SideBarSettings_Desktop : ILocalizedValues_SideBarSettings_Desktop
{
    /// <summary>
    /// Built by the SideBarSettings constructor with the parent's provider. It can also be
    /// constructed on its own with any provider.
    /// </summary>
    public ImmutableLocalizedValues_SideBarSettings_Desktop(ILocalizedStringProvider provider)
        {
            // The stored provider serves the single key "SideBarSettings.Desktop.VelsatecDesktop",
            // which nests the parent path in front of the member name.
            __provider = provider;
        }

    // ToString()
    public override string ToString() => "Lang.SideBarSettings.Desktop.";

    // LocalizedStringProvider
    public ILocalizedStringProvider LocalizedStringProvider => __provider;
    /// <summary>
    /// The field is assigned only in the constructor above.
    /// </summary>
    ILocalizedStringProvider __provider;

    // VelsatecDesktop
    public LocalizedString VelsatecDesktop => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "SideBarSettings.Desktop.VelsatecDesktop");
}
/// <summary>
/// Debugger display for the second SideBarSettings subgroup.
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.SideBarSettings.Activete.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class ImmutableLocalizedValues_SideBarSettings_Activete : ILocalizedValues_SideBarSettings_Activete
{
    /// <summary>
    /// Like Desktop, this is normally created by its parent and holds the parent's provider.
    /// </summary>
    public ImmutableLocalizedValues_SideBarSettings_Activete(ILocalizedStringProvider provider)
        {
            // One entry, ClassObservation, is read from this provider under a three-part key.
            __provider = provider;
        }

    // ToString()
    public override string ToString() => "Lang.SideBarSettings.Activete.";

    // LocalizedStringProvider
    public ILocalizedStringProvider LocalizedStringProvider => __provider;
    /// <summary>
    /// This field is the only state the Activete group holds.
    /// </summary>
    ILocalizedStringProvider __provider;

    // SideBarSettings/Activete/ClassObservation
    public LocalizedString ClassObservation => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "SideBarSettings.Activete.ClassObservation");
}
/// <summary>
/// Debugger display for Settings, the largest group. It holds one text entry (Title) and eight
/// child groups.
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.Settings.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class ImmutableLocalizedValues_Settings : ILocalizedValues_Settings
{
    /// <summary>
    /// Building Settings builds eight children here. The About child in turn builds two more, so
    /// one call creates eleven objects that all hold this provider.
    /// </summary>
    public ImmutableLocalizedValues_Settings(ILocalizedStringProvider provider)
        {
            // Stored for Title, whose key is "Settings.Title", and for the debugger display. The
            // children receive the argument directly.
            __provider = provider;
            // Settings.Update here is a child group. Settings.Menu.Update is a separate text
            // entry, and its key is "Settings.Menu.Update".
            Update = new ImmutableLocalizedValues_Settings_Update(provider);
            // Like Update, Tools exists both as this child group and as a text entry in Menu, with
            // different keys.
            Tools = new ImmutableLocalizedValues_Settings_Tools(provider);
            // The children are independent of one another, so the order of these assignments does
            // not affect any result.
            Startup = new ImmutableLocalizedValues_Settings_Startup(provider);
            // Menu holds the eleven menu labels. They are read through this child, not from
            // Settings directly.
            Menu = new ImmutableLocalizedValues_Settings_Menu(provider);
            // The DisplayMode child group is distinct from the Menu.DisplayMode label, whose key
            // is "Settings.Menu.DisplayMode".
            DisplayMode = new ImmutableLocalizedValues_Settings_DisplayMode(provider);
            // BottomBar follows the same pattern: a child group here and a label under Menu.
            BottomBar = new ImmutableLocalizedValues_Settings_BottomBar(provider);
            // The Apps child owns keys such as "Settings.Apps.RestoreDefault", which is separate
            // from "Settings.Tools.RestoreDefault" in Tools.
            Apps = new ImmutableLocalizedValues_Settings_Apps(provider);
            // About builds its own two children in its constructor, so this line adds three
            // objects in total.
            About = new ImmutableLocalizedValues_Settings_About(provider);
        }

    // ToString()
    public override string ToString() => "Lang.Settings.";

    // LocalizedStringProvider
    public ILocalizedStringProvider LocalizedStringProvider => __provider;
    /// <summary>
    /// The field is shared in value with all eight children, because each received the same
    /// constructor argument.
    /// </summary>
    ILocalizedStringProvider __provider;

    // Settings/Update/
    public ILocalizedValues_Settings_Update Update { get; }

    // Settings/Tools/
    public ILocalizedValues_Settings_Tools Tools { get; }

    // Title
    public LocalizedString Title => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.Title");

    // Settings/Startup/
    public ILocalizedValues_Settings_Startup Startup { get; }

    // Settings/Menu/
    public ILocalizedValues_Settings_Menu Menu { get; }

    // Settings/DisplayMode/
    public ILocalizedValues_Settings_DisplayMode DisplayMode { get; }

    // Settings/BottomBar/
    public ILocalizedValues_Settings_BottomBar BottomBar { get; }

    // Settings/Apps/
    public ILocalizedValues_Settings_Apps Apps { get; }

    // Settings/About/
    public ILocalizedValues_Settings_About About { get; }
}
/// <summary>
/// Debugger display for Settings.Update, shown with a three-part path.
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.Settings.Update.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class ImmutableLocalizedValues_Settings_Update : ILocalizedValues_Settings_Update
{
    /// <summary>
    /// Three entries are resolved from this provider with keys under "Settings.Update.".
    /// </summary>
    public ImmutableLocalizedValues_Settings_Update(ILocalizedStringProvider provider)
        {
            // For example, CheckForUpdates becomes Get0(provider,
            // "Settings.Update.CheckForUpdates") on every read.
            __provider = provider;
        }

    // ToString()
    public override string ToString() => "Lang.Settings.Update.";

    // LocalizedStringProvider
    public ILocalizedStringProvider LocalizedStringProvider => __provider;
    /// <summary>
    /// The only state this group holds.
    /// </summary>
    ILocalizedStringProvider __provider;

    // VersionInformation
    public LocalizedString VersionInformation => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.Update.VersionInformation");

    // CheckForUpdates
    public LocalizedString CheckForUpdates => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.Update.CheckForUpdates");

    // AssistantNotFound
    public LocalizedString AssistantNotFound => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.Update.AssistantNotFound");
}
/// <summary>
/// Debugger display for Settings.Tools.
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.Settings.Tools.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class ImmutableLocalizedValues_Settings_Tools : ILocalizedValues_Settings_Tools
{
    /// <summary>
    /// Holds the provider for three keys: RestoreDefault, MoreTools and AddedTools, all under
    /// "Settings.Tools.".
    /// </summary>
    public ImmutableLocalizedValues_Settings_Tools(ILocalizedStringProvider provider)
        {
            // Assigned once. Nothing in the class changes the provider afterwards.
            __provider = provider;
        }

    // ToString()
    public override string ToString() => "Lang.Settings.Tools.";

    // LocalizedStringProvider
    public ILocalizedStringProvider LocalizedStringProvider => __provider;
    /// <summary>
    /// Backing field read by the three Tools properties.
    /// </summary>
    ILocalizedStringProvider __provider;

    // RestoreDefault
    public LocalizedString RestoreDefault => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.Tools.RestoreDefault");

    // MoreTools
    public LocalizedString MoreTools => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.Tools.MoreTools");

    // AddedTools
    public LocalizedString AddedTools => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.Tools.AddedTools");
}
/// <summary>
/// Debugger display for Settings.Startup.
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.Settings.Startup.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class ImmutableLocalizedValues_Settings_Startup : ILocalizedValues_Settings_Startup
{
    /// <summary>
    /// Four startup entries are looked up from this provider, each on every read.
    /// </summary>
    public ImmutableLocalizedValues_Settings_Startup(ILocalizedStringProvider provider)
        {
            // The keys take the form "Settings.Startup." plus the member name, for example
            // "Settings.Startup.DefaultDesktop".
            __provider = provider;
        }

    // ToString()
    public override string ToString() => "Lang.Settings.Startup.";

    // LocalizedStringProvider
    public ILocalizedStringProvider LocalizedStringProvider => __provider;
    /// <summary>
    /// The field is only written by the constructor.
    /// </summary>
    ILocalizedStringProvider __provider;

    // WindowsDesktop
    public LocalizedString WindowsDesktop => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.Startup.WindowsDesktop");

    // FullScreenLauncher
    public LocalizedString FullScreenLauncher => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.Startup.FullScreenLauncher");

    // DesktopAssistantAutoStartAtBoot
    public LocalizedString DesktopAssistantAutoStartAtBoot => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.Startup.DesktopAssistantAutoStartAtBoot");

    // DefaultDesktop
    public LocalizedString DefaultDesktop => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.Startup.DefaultDesktop");
}
/// <summary>
/// Debugger display for Settings.Menu, a leaf group with eleven labels.
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.Settings.Menu.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class ImmutableLocalizedValues_Settings_Menu : ILocalizedValues_Settings_Menu
{
    /// <summary>
    /// The provider stored here serves eleven keys under "Settings.Menu.". No child groups are
    /// built, even where a label shares its name with a Settings child group.
    /// </summary>
    public ImmutableLocalizedValues_Settings_Menu(ILocalizedStringProvider provider)
        {
            // For example, the Startup label reads "Settings.Menu.Startup" as text, while
            // Settings.Startup is a whole group object.
            __provider = provider;
        }

    // ToString()
    public override string ToString() => "Lang.Settings.Menu.";

    // LocalizedStringProvider
    public ILocalizedStringProvider LocalizedStringProvider => __provider;
    /// <summary>
    /// The only state in the Menu group. Each label property passes it to Get0.
    /// </summary>
    ILocalizedStringProvider __provider;

    // Wallpaper
    public LocalizedString Wallpaper => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.Menu.Wallpaper");

    // Update
    public LocalizedString Update => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.Menu.Update");

    // Tools
    public LocalizedString Tools => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.Menu.Tools");

    // System
    public LocalizedString System => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.Menu.System");

    // Startup
    public LocalizedString Startup => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.Menu.Startup");

    // Sidebar
    public LocalizedString Sidebar => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.Menu.Sidebar");

    // DisplayMode
    public LocalizedString DisplayMode => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.Menu.DisplayMode");

    // DesktopAssistant
    public LocalizedString DesktopAssistant => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.Menu.DesktopAssistant");

    // BottomBar
    public LocalizedString BottomBar => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.Menu.BottomBar");

    // Apps
    public LocalizedString Apps => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.Menu.Apps");

    // About
    public LocalizedString About => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.Menu.About");
}
/// <summary>
/// Debugger display for Settings.DisplayMode.
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.Settings.DisplayMode.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class ImmutableLocalizedValues_Settings_DisplayMode : ILocalizedValues_Settings_DisplayMode
{
    /// <summary>
    /// Five entries are resolved from this provider under "Settings.DisplayMode.".
    /// </summary>
    public ImmutableLocalizedValues_Settings_DisplayMode(ILocalizedStringProvider provider)
        {
            // Sidebar here reads "Settings.DisplayMode.Sidebar", which is a different key from
            // "Settings.Menu.Sidebar" even though the member names match.
            __provider = provider;
        }

    // ToString()
    public override string ToString() => "Lang.Settings.DisplayMode.";

    // LocalizedStringProvider
    public ILocalizedStringProvider LocalizedStringProvider => __provider;
    /// <summary>
    /// Backing field for the five DisplayMode lookups.
    /// </summary>
    ILocalizedStringProvider __provider;

    // Simple
    public LocalizedString Simple => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.DisplayMode.Simple");

    // SidebarMode
    public LocalizedString SidebarMode => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.DisplayMode.SidebarMode");

    // Sidebar
    public LocalizedString Sidebar => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.DisplayMode.Sidebar");

    // General
    public LocalizedString General => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.DisplayMode.General");

    // FloatCompass
    public LocalizedString FloatCompass => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.DisplayMode.FloatCompass");
}
/// <summary>
/// Debugger display for Settings.BottomBar.
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.Settings.BottomBar.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class ImmutableLocalizedValues_Settings_BottomBar : ILocalizedValues_Settings_BottomBar
{
    /// <summary>
    /// Two entries, WindowsEntry and AllAppsEntry, are read from this provider.
    /// </summary>
    public ImmutableLocalizedValues_Settings_BottomBar(ILocalizedStringProvider provider)
        {
            // The keys are "Settings.BottomBar.WindowsEntry" and
            // "Settings.BottomBar.AllAppsEntry".
            __provider = provider;
        }

    // ToString()
    public override string ToString() => "Lang.Settings.BottomBar.";

    // LocalizedStringProvider
    public ILocalizedStringProvider LocalizedStringProvider => __provider;
    /// <summary>
    /// The field is assigned only in the constructor.
    /// </summary>
    ILocalizedStringProvider __provider;

    // WindowsEntry
    public LocalizedString WindowsEntry => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.BottomBar.WindowsEntry");

    // AllAppsEntry
    public LocalizedString AllAppsEntry => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.BottomBar.AllAppsEntry");
}
/// <summary>
/// Debugger display for Settings.Apps.
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.Settings.Apps.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class ImmutableLocalizedValues_Settings_Apps : ILocalizedValues_Settings_Apps
{
    /// <summary>
    /// Three entries are resolved under "Settings.Apps.", including a RestoreDefault that is
    /// separate from the one in Tools.
    /// </summary>
    public ImmutableLocalizedValues_Settings_Apps(ILocalizedStringProvider provider)
        {
            // Stored without checks and shared with no other object except through the same
            // reference the parent passed.
            __provider = provider;
        }

    // ToString()
    public override string ToString() => "Lang.Settings.Apps.";

    // LocalizedStringProvider
    public ILocalizedStringProvider LocalizedStringProvider => __provider;
    /// <summary>
    /// The only state in the Apps group.
    /// </summary>
    ILocalizedStringProvider __provider;

    // RestoreDefault
    public LocalizedString RestoreDefault => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.Apps.RestoreDefault");

    // PinnedApps
    public LocalizedString PinnedApps => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.Apps.PinnedApps");

    // AllApps
    public LocalizedString AllApps => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.Apps.AllApps");
}
/// <summary>
/// Debugger display for Settings.About, which mixes six text entries with two child groups.
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.Settings.About.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class ImmutableLocalizedValues_Settings_About : ILocalizedValues_Settings_About
{
    /// <summary>
    /// The constructor builds the two user-experience-plan subgroups with this provider. All keys
    /// below About then carry the "Settings.About." prefix.
    /// </summary>
    public ImmutableLocalizedValues_Settings_About(ILocalizedStringProvider provider)
        {
            // Used by the six About text properties, for example "Settings.About.PrivacyPolicy".
            __provider = provider;
            // The Join subgroup owns three keys, for example
            // "Settings.About.JoinUserExperiencePlan.Accept".
            JoinUserExperiencePlan = new ImmutableLocalizedValues_Settings_About_JoinUserExperiencePlan(provider);
            // The Exit subgroup has its own Title, so
            // "Settings.About.ExitUserExperiencePlan.Title" and the Join Title are separate keys.
            ExitUserExperiencePlan = new ImmutableLocalizedValues_Settings_About_ExitUserExperiencePlan(provider);
        }

    // ToString()
    public override string ToString() => "Lang.Settings.About.";

    // LocalizedStringProvider
    public ILocalizedStringProvider LocalizedStringProvider => __provider;
    /// <summary>
    /// Both child groups received the same provider as this field.
    /// </summary>
    ILocalizedStringProvider __provider;

    // UserExperiencePlanTip2
    public LocalizedString UserExperiencePlanTip2 => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.About.UserExperiencePlanTip2");

    // UserExperiencePlanTip
    public LocalizedString UserExperiencePlanTip => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.About.UserExperiencePlanTip");

    // UserExperiencePlan
    public LocalizedString UserExperiencePlan => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.About.UserExperiencePlan");

    // TermsOfService
    public LocalizedString TermsOfService => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.About.TermsOfService");

    // PrivacyPolicy
    public LocalizedString PrivacyPolicy => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.About.PrivacyPolicy");

    // JoinUserExperiencePlan
    public ILocalizedValues_Settings_About_JoinUserExperiencePlan JoinUserExperiencePlan { get; }

    // Feedback
    public LocalizedString Feedback => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.About.Feedback");

    // ExitUserExperiencePlan
    public ILocalizedValues_Settings_About_ExitUserExperiencePlan ExitUserExperiencePlan { get; }
}
/// <summary>
/// Debugger display for the four-level Join subgroup path.
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.Settings.About.JoinUserExperiencePlan.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class ImmutableLocalizedValues_Settings_About_JoinUserExperiencePlan : ILocalizedValues_Settings_About_JoinUserExperiencePlan
{
    /// <summary>
    /// Normally built by Settings.About with the shared provider.
    /// </summary>
    public ImmutableLocalizedValues_Settings_About_JoinUserExperiencePlan(ILocalizedStringProvider provider)
        {
            // Title, Reject and Accept each call Get0 with this provider and a four-part key.
            __provider = provider;
        }

    // ToString()
    public override string ToString() => "Lang.Settings.About.JoinUserExperiencePlan.";

    // LocalizedStringProvider
    public ILocalizedStringProvider LocalizedStringProvider => __provider;
    /// <summary>
    /// Backing field for the Join subgroup's three lookups.
    /// </summary>
    ILocalizedStringProvider __provider;

    // Title
    public LocalizedString Title => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.About.JoinUserExperiencePlan.Title");

    // Reject
    public LocalizedString Reject => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.About.JoinUserExperiencePlan.Reject");

    // Accept
    public LocalizedString Accept => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.About.JoinUserExperiencePlan.Accept");
}
/// <summary>
/// Debugger display for the four-level Exit subgroup path.
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.Settings.About.ExitUserExperiencePlan.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class ImmutableLocalizedValues_Settings_About_ExitUserExperiencePlan : ILocalizedValues_Settings_About_ExitUserExperiencePlan
{
    /// <summary>
    /// Normally built by Settings.About with the shared provider.
    /// </summary>
    public ImmutableLocalizedValues_Settings_About_ExitUserExperiencePlan(ILocalizedStringProvider provider)
        {
            // Title, Quit and Cancel are resolved under "Settings.About.ExitUserExperiencePlan.".
            __provider = provider;
        }

    // ToString()
    public override string ToString() => "Lang.Settings.About.ExitUserExperiencePlan.";

    // LocalizedStringProvider
    public ILocalizedStringProvider LocalizedStringProvider => __provider;
    /// <summary>
    /// The only state this subgroup holds.
    /// </summary>
    ILocalizedStringProvider __provider;

    // Title
    public LocalizedString Title => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.About.ExitUserExperiencePlan.Title");

    // Quit
    public LocalizedString Quit => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.About.ExitUserExperiencePlan.Quit");

    // Cancel
    public LocalizedString Cancel => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Settings.About.ExitUserExperiencePlan.Cancel");
}
/// <summary>
/// Debugger display for School, which holds one text entry and one child group.
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.School.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class ImmutableLocalizedValues_School : ILocalizedValues_School
{
    /// <summary>
    /// Builds the Tip child with the same provider, so School and its Tip subgroup read from the
    /// same provider.
    /// </summary>
    public ImmutableLocalizedValues_School(ILocalizedStringProvider provider)
        {
            // Stored for Bind, whose key is "School.Bind", and for the debugger display.
            __provider = provider;
            // Tip is get-only, so the child created here is the one returned on every access.
            Tip = new ImmutableLocalizedValues_School_Tip(provider);
        }

    // ToString()
    public override string ToString() => "Lang.School.";

    // LocalizedStringProvider
    public ILocalizedStringProvider LocalizedStringProvider => __provider;
    /// <summary>
    /// The field is assigned only in the constructor and matches what the Tip child was given.
    /// </summary>
    ILocalizedStringProvider __provider;

    // School/Tip/
    public ILocalizedValues_School_Tip Tip { get; }

    // Bind
    public LocalizedString Bind => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "School.Bind");
}
}
