/*
 * Exposes localized UI strings as bindable objects, with one class per dotted key group such as
 * "EO.Qrcode" or "Confirm.App". Each class holds the current ILocalizedStringProvider and resolves
 * every string property at read time by passing a fixed full key to
 * LocalizedStringProviderExtensions, so no text is cached between reads. Switching language goes
 * through SetProvider, which swaps the provider and then raises PropertyChanged for each string
 * property so bound views read them again. Group classes (Confirm, App) build their child groups
 * with the same provider and forward SetProvider to them, which keeps a tree on one provider when
 * changes enter at its root.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading.Tasks;
using Avalonia.Markup.Xaml;
using dotnetCampus.Localizations;

namespace dotnetCampus.Localizations;

#pragma warning disable

/// <summary>
/// Holds the "EO.Sso" strings. The debugger display shows the provider's IETF language tag, so
/// while debugging you can see which language an instance currently resolves to. The editor
/// attribute hides the type from IntelliSense, because callers are meant to reach it through its
/// ILocalizedValues_EO_Sso interface.
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.EO.Sso.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class NotifiableLocalizedValues_EO_Sso : ILocalizedValues_EO_Sso, INotifyPropertyChanged
{
    /// <summary>
    /// Stores the provider without checking it for null. A null provider would only fail later,
    /// when a property passes it to Get0, and the nature of that failure depends on the extension
    /// method.
    /// </summary>
    public NotifiableLocalizedValues_EO_Sso(ILocalizedStringProvider provider)
    {
        LocalizedStringProvider = provider;
    }

    /// <summary>
    /// The private setter means only SetProvider can replace this after construction. Every
    /// property getter reads it at call time, so a swap takes effect on the next read even before
    /// listeners react to PropertyChanged.
    /// </summary>
    public ILocalizedStringProvider LocalizedStringProvider { get; private set; }

    /// <summary>
    /// Nothing in this method awaits. The returned ValueTask is therefore already complete on
    /// return, and every notification has been raised synchronously on the caller's thread.
    /// </summary>
    internal async ValueTask SetProvider(ILocalizedStringProvider newProvider)
    {
        if (newProvider == null)
        {
            throw new ArgumentNullException(nameof(newProvider));
        }

        // With interface-typed operands this is a reference comparison. Passing the same provider
        // instance again returns early and raises no events, while a different instance for the
        // same language still goes through the full swap and notifications.
        if (LocalizedStringProvider == newProvider)
        {
            return;
        }

        // The provider is assigned before any event is raised. Without that order, handlers that
        // read the property while handling the event would get the text from the old language.
        LocalizedStringProvider = newProvider;
        // One notification per string property, each using nameof so a renamed property stays in
        // step. A property added to the class but left out of this list would keep showing its
        // old-language text in bound views until something else made them read it again.
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SureToLogoutAllVelsatecApps)));
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(LogoutOnlyEo)));
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(LogoutAllVelsatecApps)));
    }


    /// <summary>
    /// A fresh lookup on each read, with key "EO.Sso.SureToLogoutAllVelsatecApps", which is the
    /// group prefix plus the property name. Get0 is the form for strings that take no arguments.
    /// </summary>
    public LocalizedString SureToLogoutAllVelsatecApps => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "EO.Sso.SureToLogoutAllVelsatecApps");

    public LocalizedString LogoutOnlyEo => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "EO.Sso.LogoutOnlyEo");

    public LocalizedString LogoutAllVelsatecApps => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "EO.Sso.LogoutAllVelsatecApps");

    /// <summary>
    /// Raised only from SetProvider. A null check guards each raise, so a swap with no subscribers
    /// just replaces the provider.
    /// </summary>
    public event PropertyChangedEventHandler? PropertyChanged;


    /// <summary>
    /// Returns the group's key path with a trailing dot, the same text that starts the keys of the
    /// properties below. It is not a localized value.
    /// </summary>
    public override string ToString()
    {
        return "Lang.EO.Sso.";
    }
}

/// <summary>
/// Holds the "EO.Qrcode" strings. It follows the same pattern as the Sso group: its provider is
/// read on each property access, and SetProvider raises nine notifications, one for each property
/// below and in the same order.
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.EO.Qrcode.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class NotifiableLocalizedValues_EO_Qrcode : ILocalizedValues_EO_Qrcode, INotifyPropertyChanged
{
    public NotifiableLocalizedValues_EO_Qrcode(ILocalizedStringProvider provider)
    {
        LocalizedStringProvider = provider;
    }

    public ILocalizedStringProvider LocalizedStringProvider { get; private set; }

    internal async ValueTask SetProvider(ILocalizedStringProvider newProvider)
    {
        if (newProvider == null)
        {
            throw new ArgumentNullException(nameof(newProvider));
        }

        if (LocalizedStringProvider == newProvider)
        {
            return;
        }

        LocalizedStringProvider = newProvider;
        // A handler that unsubscribes during this sequence still receives the later events in this
        // call. The null-conditional reads the field separately each time, so its effect depends
        // on when the delegate list is read.
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ScannedPleaseConfirm)));
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ScanByWechatOrEasiNoteApp)));
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ScanToLoginSuccessfully)));
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ScanToLogin)));
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(NetworkError)));
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(LoginFailed)));
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(LoadFailed)));
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ClickToRefresh)));
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(BackToScan)));
    }


    public LocalizedString ScannedPleaseConfirm => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "EO.Qrcode.ScannedPleaseConfirm");

    public LocalizedString ScanByWechatOrEasiNoteApp => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "EO.Qrcode.ScanByWechatOrEasiNoteApp");

    public LocalizedString ScanToLoginSuccessfully => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "EO.Qrcode.ScanToLoginSuccessfully");

    public LocalizedString ScanToLogin => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "EO.Qrcode.ScanToLogin");

    public LocalizedString NetworkError => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "EO.Qrcode.NetworkError");

    public LocalizedString LoginFailed => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "EO.Qrcode.LoginFailed");

    public LocalizedString LoadFailed => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "EO.Qrcode.LoadFailed");

    public LocalizedString ClickToRefresh => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "EO.Qrcode.ClickToRefresh");

    public LocalizedString BackToScan => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "EO.Qrcode.BackToScan");

    public event PropertyChangedEventHandler? PropertyChanged;


    public override string ToString()
    {
        return "Lang.EO.Qrcode.";
    }
}

/// <summary>
/// Holds the "EO.Error" strings. It is the largest group here, with twenty-two parameterless
/// properties, and its SetProvider raises exactly one notification for each of them.
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.EO.Error.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class NotifiableLocalizedValues_EO_Error : ILocalizedValues_EO_Error, INotifyPropertyChanged
{
    public NotifiableLocalizedValues_EO_Error(ILocalizedStringProvider provider)
    {
        LocalizedStringProvider = provider;
    }

    public ILocalizedStringProvider LocalizedStringProvider { get; private set; }

    internal async ValueTask SetProvider(ILocalizedStringProvider newProvider)
    {
        if (newProvider == null)
        {
            throw new ArgumentNullException(nameof(newProvider));
        }

        if (LocalizedStringProvider == newProvider)
        {
            return;
        }

        LocalizedStringProvider = newProvider;
        // The events follow the order of the properties listed below. A property added below also
        // needs its own line here, or its bindings stay in the old language after a swap.
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(VideoErrorTryContactKeeper)));
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(VideoErrorCheckTCCamera)));
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(VideoErrorCheckSCCamera)));
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(VideoErrorCheckCamera)));
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(TokenExpiredPleaseLoginAgain)));
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(TimeoutTryRestart)));
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ServiceErrorTryRestart)));
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ServiceErrorTryContactKeeper)));
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ServiceErrorInstallVelsatecService)));
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ServiceErrorDataMayLost)));
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(NoTeacherCameraDataMayLost)));
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(UnboundSchool)));
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(VelsatecServiceNotInstalled)));
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ComputeDeviceNotActivated)));
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(NoComputeDeviceTryContactKeeper)));
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(NetworkErrorTryLater)));
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(MicrophoneErrorTryRestartDevice)));
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CourseStopAbnormallyDataMayLost)));
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CourseStartFailedTryContactKeeper)));
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CourseStartFailedTryAgain)));
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CameraErrorDataMayLost)));
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AudioErrorCheckMicrophone)));
    }


    public LocalizedString VideoErrorTryContactKeeper => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "EO.Error.VideoErrorTryContactKeeper");

    public LocalizedString VideoErrorCheckTCCamera => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "EO.Error.VideoErrorCheckTCCamera");

    public LocalizedString VideoErrorCheckSCCamera => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "EO.Error.VideoErrorCheckSCCamera");

    public LocalizedString VideoErrorCheckCamera => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "EO.Error.VideoErrorCheckCamera");

    public LocalizedString TokenExpiredPleaseLoginAgain => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "EO.Error.TokenExpiredPleaseLoginAgain");

    public LocalizedString TimeoutTryRestart => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "EO.Error.TimeoutTryRestart");

    public LocalizedString ServiceErrorTryRestart => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "EO.Error.ServiceErrorTryRestart");

    public LocalizedString ServiceErrorTryContactKeeper => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "EO.Error.ServiceErrorTryContactKeeper");

    public LocalizedString ServiceErrorInstallVelsatecService => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "EO.Error.ServiceErrorInstallVelsatecService");

    public LocalizedString ServiceErrorDataMayLost => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "EO.Error.ServiceErrorDataMayLost");

    public LocalizedString NoTeacherCameraDataMayLost => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "EO.Error.NoTeacherCameraDataMayLost");

    public LocalizedString UnboundSchool => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "EO.Error.UnboundSchool");

    public LocalizedString VelsatecServiceNotInstalled => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "EO.Error.VelsatecServiceNotInstalled");

    public LocalizedString ComputeDeviceNotActivated => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "EO.Error.ComputeDeviceNotActivated");

    public LocalizedString NoComputeDeviceTryContactKeeper => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "EO.Error.NoComputeDeviceTryContactKeeper");

    public LocalizedString NetworkErrorTryLater => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "EO.Error.NetworkErrorTryLater");

    public LocalizedString MicrophoneErrorTryRestartDevice => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "EO.Error.MicrophoneErrorTryRestartDevice");

    public LocalizedString CourseStopAbnormallyDataMayLost => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "EO.Error.CourseStopAbnormallyDataMayLost");

    public LocalizedString CourseStartFailedTryContactKeeper => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "EO.Error.CourseStartFailedTryContactKeeper");

    public LocalizedString CourseStartFailedTryAgain => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "EO.Error.CourseStartFailedTryAgain");

    public LocalizedString CameraErrorDataMayLost => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "EO.Error.CameraErrorDataMayLost");

    public LocalizedString AudioErrorCheckMicrophone => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "EO.Error.AudioErrorCheckMicrophone");

    public event PropertyChangedEventHandler? PropertyChanged;


    public override string ToString()
    {
        return "Lang.EO.Error.";
    }
}

/// <summary>
/// Holds a single string, "DesktopFiles.Title", so SetProvider raises one notification after the
/// swap.
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.DesktopFiles.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class NotifiableLocalizedValues_DesktopFiles : ILocalizedValues_DesktopFiles, INotifyPropertyChanged
{
    public NotifiableLocalizedValues_DesktopFiles(ILocalizedStringProvider provider)
    {
        LocalizedStringProvider = provider;
    }

    public ILocalizedStringProvider LocalizedStringProvider { get; private set; }

    internal async ValueTask SetProvider(ILocalizedStringProvider newProvider)
    {
        if (newProvider == null)
        {
            throw new ArgumentNullException(nameof(newProvider));
        }

        if (LocalizedStringProvider == newProvider)
        {
            return;
        }

        LocalizedStringProvider = newProvider;
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Title)));
    }


    public LocalizedString Title => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "DesktopFiles.Title");

    public event PropertyChangedEventHandler? PropertyChanged;


    public override string ToString()
    {
        return "Lang.DesktopFiles.";
    }
}

/// <summary>
/// The group node for "Confirm". Besides its own two strings it owns three child groups, Tool, EO
/// and App, which it creates with the same provider and whose language changes it drives.
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.Confirm.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class NotifiableLocalizedValues_Confirm : ILocalizedValues_Confirm, INotifyPropertyChanged
{
    /// <summary>
    /// The children get the provider passed in here, not the property, although the two are the
    /// same reference at this point. This makes the parent and all three children start equal, so
    /// the reference check in each child's SetProvider works later.
    /// </summary>
    public NotifiableLocalizedValues_Confirm(ILocalizedStringProvider provider)
    {
        LocalizedStringProvider = provider;
        // Each child is stored as its concrete type behind an interface-typed, get-only property.
        // That is why the casts in SetProvider cannot fail.
        Tool = new NotifiableLocalizedValues_Confirm_Tool(provider);
        EO = new NotifiableLocalizedValues_Confirm_EO(provider);
        App = new NotifiableLocalizedValues_Confirm_App(provider);
    }

    public ILocalizedStringProvider LocalizedStringProvider { get; private set; }

    /// <summary>
    /// Child groups are updated in the order their properties are declared, and the parent's own
    /// notifications come between them. Tool is updated, then Restore is raised, then EO, then
    /// Cancel is raised, then App. A handler for Restore can therefore already see Tool in the new
    /// language, but not EO or App.
    /// </summary>
    internal async ValueTask SetProvider(ILocalizedStringProvider newProvider)
    {
        if (newProvider == null)
        {
            throw new ArgumentNullException(nameof(newProvider));
        }

        // If the parent already holds this provider, the children are not visited either. That
        // matches them only because they received the same provider in the constructor and every
        // later swap.
        if (LocalizedStringProvider == newProvider)
        {
            return;
        }

        LocalizedStringProvider = newProvider;
        // The parent raises no PropertyChanged for Tool, EO or App, because those object
        // references never change. Views bound through them depend on the child's own
        // PropertyChanged instead.
        await ((NotifiableLocalizedValues_Confirm_Tool)Tool).SetProvider(newProvider);
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Restore)));
        // Each await runs to completion before the next step. Since the child methods finish
        // synchronously, the whole cascade runs synchronously on the caller's thread.
        await ((NotifiableLocalizedValues_Confirm_EO)EO).SetProvider(newProvider);
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Cancel)));
        await ((NotifiableLocalizedValues_Confirm_App)App).SetProvider(newProvider);
    }


    /// <summary>
    /// Get-only and set once in the constructor, so bindings can hold this reference across
    /// language changes.
    /// </summary>
    public ILocalizedValues_Confirm_Tool Tool { get; }

    public LocalizedString Restore => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Confirm.Restore");

    public ILocalizedValues_Confirm_EO EO { get; }

    public LocalizedString Cancel => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Confirm.Cancel");

    public ILocalizedValues_Confirm_App App { get; }

    public event PropertyChangedEventHandler? PropertyChanged;


    public override string ToString()
    {
        return "Lang.Confirm.";
    }
}

/// <summary>
/// Holds "Confirm.Tool.SureToRestore". Its provider is replaced by the parent Confirm group's
/// SetProvider, which it is built and kept in step with.
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.Confirm.Tool.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class NotifiableLocalizedValues_Confirm_Tool : ILocalizedValues_Confirm_Tool, INotifyPropertyChanged
{
    public NotifiableLocalizedValues_Confirm_Tool(ILocalizedStringProvider provider)
    {
        LocalizedStringProvider = provider;
    }

    public ILocalizedStringProvider LocalizedStringProvider { get; private set; }

    internal async ValueTask SetProvider(ILocalizedStringProvider newProvider)
    {
        if (newProvider == null)
        {
            throw new ArgumentNullException(nameof(newProvider));
        }

        if (LocalizedStringProvider == newProvider)
        {
            return;
        }

        LocalizedStringProvider = newProvider;
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SureToRestore)));
    }


    public LocalizedString SureToRestore => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Confirm.Tool.SureToRestore");

    public event PropertyChangedEventHandler? PropertyChanged;


    public override string ToString()
    {
        return "Lang.Confirm.Tool.";
    }
}

/// <summary>
/// Holds the "Confirm.EO" strings. It is the only group in this file whose properties include
/// strings that take an argument.
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.Confirm.EO.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class NotifiableLocalizedValues_Confirm_EO : ILocalizedValues_Confirm_EO, INotifyPropertyChanged
{
    public NotifiableLocalizedValues_Confirm_EO(ILocalizedStringProvider provider)
    {
        LocalizedStringProvider = provider;
    }

    public ILocalizedStringProvider LocalizedStringProvider { get; private set; }

    internal async ValueTask SetProvider(ILocalizedStringProvider newProvider)
    {
        if (newProvider == null)
        {
            throw new ArgumentNullException(nameof(newProvider));
        }

        if (LocalizedStringProvider == newProvider)
        {
            return;
        }

        LocalizedStringProvider = newProvider;
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(StopImmediately)));
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DelayTime)));
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CourseDurationOverToStop)));
    }


    public LocalizedString StopImmediately => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Confirm.EO.StopImmediately");

    /// <summary>
    /// Uses Get1 with type object, which returns a LocalizedString&lt;object&gt; for a text that
    /// needs one value supplied by the caller. As with Get0, the lookup happens on every read of
    /// the property.
    /// </summary>
    public LocalizedString<object> DelayTime => LocalizedStringProviderExtensions.Get1<object>(LocalizedStringProvider, "Confirm.EO.DelayTime");

    /// <summary>
    /// Same single-argument form as DelayTime, under key "Confirm.EO.CourseDurationOverToStop".
    /// </summary>
    public LocalizedString<object> CourseDurationOverToStop => LocalizedStringProviderExtensions.Get1<object>(LocalizedStringProvider, "Confirm.EO.CourseDurationOverToStop");

    public event PropertyChangedEventHandler? PropertyChanged;


    public override string ToString()
    {
        return "Lang.Confirm.EO.";
    }
}

/// <summary>
/// Holds the "Confirm.App" strings. Its SureToRestore uses a different key from
/// Confirm.Tool.SureToRestore, so the two can hold different texts.
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.Confirm.App.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class NotifiableLocalizedValues_Confirm_App : ILocalizedValues_Confirm_App, INotifyPropertyChanged
{
    public NotifiableLocalizedValues_Confirm_App(ILocalizedStringProvider provider)
    {
        LocalizedStringProvider = provider;
    }

    public ILocalizedStringProvider LocalizedStringProvider { get; private set; }

    internal async ValueTask SetProvider(ILocalizedStringProvider newProvider)
    {
        if (newProvider == null)
        {
            throw new ArgumentNullException(nameof(newProvider));
        }

        if (LocalizedStringProvider == newProvider)
        {
            return;
        }

        LocalizedStringProvider = newProvider;
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SureToRestore)));
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Remove)));
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AppCantOpenSoRemove)));
    }


    public LocalizedString SureToRestore => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Confirm.App.SureToRestore");

    public LocalizedString Remove => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Confirm.App.Remove");

    public LocalizedString AppCantOpenSoRemove => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "Confirm.App.AppCantOpenSoRemove");

    public event PropertyChangedEventHandler? PropertyChanged;


    public override string ToString()
    {
        return "Lang.Confirm.App.";
    }
}

/// <summary>
/// The group node for "App". It has two strings of its own and one child group, SideToggleWindow,
/// that shares its provider.
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.App.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class NotifiableLocalizedValues_App : ILocalizedValues_App, INotifyPropertyChanged
{
    public NotifiableLocalizedValues_App(ILocalizedStringProvider provider)
    {
        LocalizedStringProvider = provider;
        // Built with the same provider as the parent, so the reference check in the child's
        // SetProvider stays in agreement with this node's own check.
        SideToggleWindow = new NotifiableLocalizedValues_App_SideToggleWindow(provider);
    }

    public ILocalizedStringProvider LocalizedStringProvider { get; private set; }

    internal async ValueTask SetProvider(ILocalizedStringProvider newProvider)
    {
        if (newProvider == null)
        {
            throw new ArgumentNullException(nameof(newProvider));
        }

        if (LocalizedStringProvider == newProvider)
        {
            return;
        }

        LocalizedStringProvider = newProvider;
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Title)));
        // The child is swapped between the parent's own notifications, following declaration
        // order. Title is raised before the child changes language, and Name after it.
        await ((NotifiableLocalizedValues_App_SideToggleWindow)SideToggleWindow).SetProvider(newProvider);
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name)));
    }


    public LocalizedString Title => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "App.Title");

    /// <summary>
    /// This reference is fixed after construction, so the parent raises no notification for it.
    /// Views bound to the child's Title are refreshed by the child's own event.
    /// </summary>
    public ILocalizedValues_App_SideToggleWindow SideToggleWindow { get; }

    public LocalizedString Name => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "App.Name");

    public event PropertyChangedEventHandler? PropertyChanged;


    public override string ToString()
    {
        return "Lang.App.";
    }
}

/// <summary>
/// Holds "App.SideToggleWindow.Title". It changes language when the App group forwards a new
/// provider to it.
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.App.SideToggleWindow.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class NotifiableLocalizedValues_App_SideToggleWindow : ILocalizedValues_App_SideToggleWindow, INotifyPropertyChanged
{
    public NotifiableLocalizedValues_App_SideToggleWindow(ILocalizedStringProvider provider)
    {
        LocalizedStringProvider = provider;
    }

    public ILocalizedStringProvider LocalizedStringProvider { get; private set; }

    internal async ValueTask SetProvider(ILocalizedStringProvider newProvider)
    {
        if (newProvider == null)
        {
            throw new ArgumentNullException(nameof(newProvider));
        }

        if (LocalizedStringProvider == newProvider)
        {
            return;
        }

        LocalizedStringProvider = newProvider;
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Title)));
    }


    public LocalizedString Title => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "App.SideToggleWindow.Title");

    public event PropertyChangedEventHandler? PropertyChanged;


    public override string ToString()
    {
        return "Lang.App.SideToggleWindow.";
    }
}

/// <summary>
/// Holds the "AllApp" strings. After a provider swap it raises two notifications, Title first and
/// then Back.
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.AllApp.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class NotifiableLocalizedValues_AllApp : ILocalizedValues_AllApp, INotifyPropertyChanged
{
    public NotifiableLocalizedValues_AllApp(ILocalizedStringProvider provider)
    {
        LocalizedStringProvider = provider;
    }

    public ILocalizedStringProvider LocalizedStringProvider { get; private set; }

    internal async ValueTask SetProvider(ILocalizedStringProvider newProvider)
    {
        if (newProvider == null)
        {
            throw new ArgumentNullException(nameof(newProvider));
        }

        if (LocalizedStringProvider == newProvider)
        {
            return;
        }

        LocalizedStringProvider = newProvider;
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Title)));
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Back)));
    }


    /// <summary>
    /// The key is "AllApp.Title", which is separate from "App.Title" and "DesktopFiles.Title" even
    /// though all three properties are named Title.
    /// </summary>
    public LocalizedString Title => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "AllApp.Title");

    public LocalizedString Back => LocalizedStringProviderExtensions.Get0(LocalizedStringProvider, "AllApp.Back");

    public event PropertyChangedEventHandler? PropertyChanged;


    public override string ToString()
    {
        return "Lang.AllApp.";
    }
}
