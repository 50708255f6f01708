/*
 * Declares a tree of interfaces that expose localized text as typed properties. ILocalizedValues
 * is the root: it extends ILocalizedStringProvider and returns one section interface per property,
 * and each section holds LocalizedString leaves, nested sections, or both. Interface names spell
 * the path from the root with underscores, so ILocalizedValues_QrLogin_QrPanel is what
 * QrLogin.QrPanel returns. Every interface carries EditorBrowsable Never, which hides it from
 * editor completion while leaving it usable.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

// ReSharper disable once CheckNamespace
namespace dotnetCampus.Localizations;

/// <summary>
/// Each property is one top-level section; reading a leaf takes a chain such as Confirm.App.Remove,
/// two section hops and then a LocalizedString.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues : ILocalizedStringProvider
{
    public ILocalizedValues_Iot Iot { get; }
    public ILocalizedValues_MultiScreen MultiScreen { get; }
    public ILocalizedValues_ThreeScreen ThreeScreen { get; }
    public ILocalizedValues_EasiNote5 EasiNote5 { get; }
    public ILocalizedValues_EasiNote5C EasiNote5C { get; }
    public ILocalizedValues_HalfScreen HalfScreen { get; }
    public ILocalizedValues_Tips Tips { get; }
    public ILocalizedValues_Toast Toast { get; }
    public ILocalizedValues_SideBarSettings SideBarSettings { get; }
    public ILocalizedValues_Settings Settings { get; }
    public ILocalizedValues_School School { get; }
    public ILocalizedValues_ProcessManager ProcessManager { get; }
    public ILocalizedValues_MiniApp MiniApp { get; }
    public ILocalizedValues_LocalApp LocalApp { get; }
    public ILocalizedValues_Handy Handy { get; }
    public ILocalizedValues_EO EO { get; }
    public ILocalizedValues_DesktopFiles DesktopFiles { get; }
    public ILocalizedValues_Confirm Confirm { get; }
    public ILocalizedValues_App App { get; }
    public ILocalizedValues_AllApp AllApp { get; }
    public ILocalizedValues_Activation Activation { get; }
    public ILocalizedValues_Abroad Abroad { get; }
    public ILocalizedValues_Common Common { get; }
    public ILocalizedValues_QrLogin QrLogin { get; }
}

/// <summary>
/// Holds a Cancel entry separate from Confirm.Cancel; the two are distinct properties and can be
/// given different text.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_Common
{
    public LocalizedString Cancel { get; }
}

[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_QrLogin
{
    public ILocalizedValues_QrLogin_QrPanel QrPanel { get; }
}

/// <summary>
/// Descriptions cover the panel's states (default, expired, scanned, cancelled, confirm) and the
/// buttons cover refresh, cancel and logined.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_QrLogin_QrPanel
{
    public LocalizedString Title { get; }
    public LocalizedString Description { get; }
    public LocalizedString ExpiredDescription { get; }
    public LocalizedString ScannedDescription { get; }
    public LocalizedString CancelledDescription { get; }
    public LocalizedString RefreshButton { get; }
    public LocalizedString ConfirmDescription { get; }
    public LocalizedString CancelButton { get; }
    public LocalizedString LoginedButton { get; }
}

[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_Abroad
{
    public LocalizedString Title { get; }
}

/// <summary>
/// Mixes direct entries with two nested tip sections.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_Activation
{
    public LocalizedString Title { get; }
    public LocalizedString Thanks { get; }

    public ILocalizedValues_Activation_GuidanceTip2 GuidanceTip2 { get; }

    public ILocalizedValues_Activation_GuidanceTip1 GuidanceTip1 { get; }

    public LocalizedString Guidance { get; }
    public LocalizedString Feedback { get; }
}

/// <summary>
/// GuidanceTip1 and GuidanceTip2 have the same Title and Content shape but stay separate
/// interfaces, one per nested section.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_Activation_GuidanceTip1
{
    public LocalizedString Title { get; }
    public LocalizedString Content { get; }
}

[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_Activation_GuidanceTip2
{
    public LocalizedString Title { get; }
    public LocalizedString Content { get; }
}

[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_AllApp
{
    public LocalizedString Title { get; }
    public LocalizedString Back { get; }
}

/// <summary>
/// Title and Name sit beside a nested SideToggleWindow section that holds only its own Title.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_App
{
    public LocalizedString Title { get; }
    public ILocalizedValues_App_SideToggleWindow SideToggleWindow { get; }
    public LocalizedString Name { get; }
}

[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_App_SideToggleWindow
{
    public LocalizedString Title { get; }
}

/// <summary>
/// Groups confirmation text by area: Tool, EO and App are nested sections, while Restore and Cancel
/// are direct entries.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_Confirm
{
    public ILocalizedValues_Confirm_Tool Tool { get; }
    public LocalizedString Restore { get; }
    public ILocalizedValues_Confirm_EO EO { get; }
    public LocalizedString Cancel { get; }
    public ILocalizedValues_Confirm_App App { get; }
}

[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_Confirm_App
{
    public LocalizedString SureToRestore { get; }
    public LocalizedString Remove { get; }
    public LocalizedString AppCantOpenSoRemove { get; }
}

/// <summary>
/// DelayTime and CourseDurationOverToStop are the generic LocalizedString&lt;object?&gt;, unlike
/// StopImmediately and every other leaf in this file; the type argument is nullable object.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_Confirm_EO
{
    public LocalizedString StopImmediately { get; }
    public LocalizedString<object?> DelayTime { get; }
    public LocalizedString<object?> CourseDurationOverToStop { get; }
}
