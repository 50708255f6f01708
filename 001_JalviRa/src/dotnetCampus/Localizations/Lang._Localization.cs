using System.ComponentModel;
using System.Diagnostics;
using System.Threading.Tasks;
using System;

namespace dotnetCampus.Localizations;

/// <summary>
/// <para>表示 Lang.Settings.About.ExitUserExperiencePlan 的本地化资源。</para>
/// <para>推荐在强类型视图模型类中实现此接口并注入此输入，并实现 <see cref="INotifyPropertyChanged"/> 接口。
/// 为此，示例代码：</para>
/// <code>
/// public class YourViewModel : BindableBase
/// {
///     public YourViewModel(ILocalizedValues_Settings_About_ExitUserExperiencePlan localized)
///     {
///         Localized = localized;
///     }
/// 
///     public ILocalizedValues_Settings_About_ExitUserExperiencePlan Localized { get; }
/// }
/// </code>
/// <para>绑定这些属性的 XAML 示例见 <see cref="ILocalizedValues_Settings_About_ExitUserExperiencePlan"/>.</para>
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.Settings.About.ExitUserExperiencePlan.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class
NotifiableLocalizedValues_Settings_About_ExitUserExperiencePlan : ILocalizedValues_Settings_About_ExitUserExperiencePlan, INotifyPropertyChanged
{
    /// <summary>
    /// 初始化 <see cref="NotifiableLocalizedValues_Settings_About_ExitUserExperiencePlan"/> 的新实例。
    /// </summary>
    /// <param name="provider">提供本地化字符串资源的本地化字符串服务提供器。</param>
   public NotifiableLocalizedValues_Settings_About_ExitUserExperiencePlan(ILocalizedStringProvider provider)
    {
        // The first provider is stored without raising PropertyChanged, because no handler can be
        // attached while the constructor is still running.
        LocalizedStringProvider = provider;
}

/// <summary>
/// 获取提供本地化字符串资源的本地化字符串服务提供器。
/// </summary>
    /// <remarks>
    /// 在更换本地化字符串服务提供器时，请使用 <see cref="SetProvider"/> 方法。
    /// </remarks>
    public ILocalizedStringProvider LocalizedStringProvider { get; private set; }

    /// <summary>
    /// 设置更换后的本地化服务字符串提供器并应用属性更新。
    /// <para>这是为了在更改 <see cref="LocalizedStringProvider"/> 属性时通知属性已更改，并在需要时进行初始化操作。</para>
    /// </summary>
    /// <param name="newProvider">新的本地化服务字符串提供器。</param>
    /// <exception cref="ArgumentNullException">当 <paramref name="newProvider"/> 为 <see langword="null"/> 时抛出异常。</exception>
    internal async ValueTask SetProvider(ILocalizedStringProvider newProvider)
    {
        // Null is rejected before the stored provider changes, so a failed call leaves the old
        // texts bound.
        if (newProvider is null) throw new ArgumentNullException(nameof(newProvider));
        // The comparison is by reference, not by language tag: a new provider instance for the
        // same language still replaces the old one and re-raises every text, while passing the
        // current instance again raises nothing.
        if (ReferenceEquals(LocalizedStringProvider, newProvider)) return;

        // Must come before the notifications. The text properties hold no cached value and call
        // the provider on each read, so a handler reading Title during the event gets whatever
        // provider is stored at that moment.
        LocalizedStringProvider = newProvider;

        // One event per text property, named with nameof so a rename keeps the notification in
        // step. The resource key literals in the getters do not follow a rename. A new text
        // property must also be added here, or bound screens keep showing the old language for it.
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Title)));
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Quit)));
        // There is no await in this method, so the returned ValueTask is already complete when it
        // returns, and a parent awaiting it continues without yielding.
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Cancel)));
    }
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“Settings.About.ExitUserExperiencePlan.Title”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_Settings_About_ExitUserExperiencePlan"/>.</para>
    /// </remarks>
        public LocalizedString Title => LocalizedStringProvider.Get0("Settings.About.ExitUserExperiencePlan.Title");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“Settings.About.ExitUserExperiencePlan.Quit”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_Settings_About_ExitUserExperiencePlan"/>.</para>
    /// </remarks>
        public LocalizedString Quit => LocalizedStringProvider.Get0("Settings.About.ExitUserExperiencePlan.Quit");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“Settings.About.ExitUserExperiencePlan.Cancel”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_Settings_About_ExitUserExperiencePlan"/>.</para>
    /// </remarks>
        public LocalizedString Cancel => LocalizedStringProvider.Get0("Settings.About.ExitUserExperiencePlan.Cancel");

    #region "INotifyPropertyChanged" implementation

    /// <inheritdoc />
    public event PropertyChangedEventHandler PropertyChanged;
    #endregion

    /// <inheritdoc />
    public override string ToString()
    {
        // Returns the group path ending in a dot, not any localized text. The resource keys leave
        // out the leading "Lang.": this returns "Lang.Settings.About.ExitUserExperiencePlan."
        // while the Title key is "Settings.About.ExitUserExperiencePlan.Title".
        return "Lang.Settings.About.ExitUserExperiencePlan.";
    }
}
/// <summary>
/// <para>表示 Lang.School 的本地化资源。</para>
    /// <para>推荐在强类型视图模型类中实现此接口并注入此输入，并实现 <see cref="INotifyPropertyChanged"/> 接口。
    /// 为此，示例代码：</para>
    /// <code>
    /// public class YourViewModel : BindableBase
    /// {
    ///     public YourViewModel(ILocalizedValues_School localized)
    ///     {
    ///         Localized = localized;
    ///     }
    /// 
    ///     public ILocalizedValues_School Localized { get; }
    /// }
    /// </code>
    /// <para>绑定这些属性的 XAML 示例见 <see cref="ILocalizedValues_School"/>.</para>
    /// </summary>
    [DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.School.???")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class
        NotifiableLocalizedValues_School : ILocalizedValues_School, INotifyPropertyChanged
    {
        /// <summary>
        /// 初始化 <see cref="NotifiableLocalizedValues_School"/> 的新实例。
        /// </summary>
        /// <param name="provider">提供本地化字符串资源的本地化字符串服务提供器。</param>
        public NotifiableLocalizedValues_School(ILocalizedStringProvider provider)
        {
            // Stored without notification, because nothing can be subscribed during construction.
            LocalizedStringProvider = provider;
// Tip starts on the parent's provider. SetProvider casts Tip back to
// NotifiableLocalizedValues_School_Tip, which holds because this is the only place Tip is
// assigned.
Tip = new NotifiableLocalizedValues_School_Tip(provider);
        }

        /// <summary>
        /// 获取提供本地化字符串资源的本地化字符串服务提供器。
        /// </summary>
        /// <remarks>
        /// 在更换本地化字符串服务提供器时，请使用 <see cref="SetProvider"/> 方法。
        /// </remarks>
        public ILocalizedStringProvider LocalizedStringProvider { get; private set; }

        /// <summary>
        /// 设置更换后的本地化服务字符串提供器并应用属性更新。
        /// <para>这是为了在更改 <see cref="LocalizedStringProvider"/> 属性时通知属性已更改，并在需要时进行初始化操作。</para>
        /// </summary>
        /// <param name="newProvider">新的本地化服务字符串提供器。</param>
        /// <exception cref="ArgumentNullException">当 <paramref name="newProvider"/> 为 <see langword="null"/> 时抛出异常。</exception>
        internal async ValueTask SetProvider(ILocalizedStringProvider newProvider)
        {
            // Null is rejected before the provider or the nested Tip group is changed.
            if (newProvider is null) throw new ArgumentNullException(nameof(newProvider));
            // Same instance: nothing changes and the nested Tip group is not touched either. A
            // different instance for the same language still counts as a change and re-raises
            // every text.
            if (ReferenceEquals(LocalizedStringProvider, newProvider)) return;

            // Assigned before the nested call and the notification, since Bind reads the provider
            // lazily on every access.
            LocalizedStringProvider = newProvider;

// School's nested Tip group is switched before Bind is announced, so a handler for Bind that reads
// Tip texts already gets the new language.
await ((NotifiableLocalizedValues_School_Tip)Tip).SetProvider(newProvider);
            // Bind is the only text School owns directly. Tip itself is not announced because its
            // reference never changes; the Tip group raises InstallVelsatecServiceFirst itself.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Bind)));
        }
        /// <summary>
        /// <para>表示以下资源键的本地化资源。</para>
        /// <para>原始资源键：“School.Tip”。</para>
        /// </summary>
        /// <remarks>
        /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_School"/>.</para>
        /// </remarks>
            public ILocalizedValues_School_Tip Tip { get; }
    /// <summary>
/// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“School.Bind”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_School"/>.</para>
    /// </remarks>
        public LocalizedString Bind => LocalizedStringProvider.Get0("School.Bind");

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <inheritdoc />
        public override string ToString()
        {
            // The group path, not a text. The key of Bind is "School.Bind", without the "Lang."
            // prefix shown here.
            return "Lang.School.";
        }
    }
    /// <summary>
    /// <para>表示 Lang.School.Tip 的本地化资源。</para>
    /// <para>推荐在强类型视图模型类中实现此接口并注入此输入，并实现 <see cref="INotifyPropertyChanged"/> 接口。
    /// 为此，示例代码：</para>
    /// <code>
    /// public class YourViewModel : BindableBase
    /// {
    ///     public YourViewModel(ILocalizedValues_School_Tip localized)
    ///     {
    ///         Localized = localized;
    ///     }
    /// 
    ///     public ILocalizedValues_School_Tip Localized { get; }
    /// }
    /// </code>
    /// <para>绑定这些属性的 XAML 示例见 <see cref="ILocalizedValues_School_Tip"/>.</para>
    /// </summary>
    [DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.School.Tip.???")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class
        NotifiableLocalizedValues_School_Tip : ILocalizedValues_School_Tip, INotifyPropertyChanged
    {
        /// <summary>
        /// 初始化 <see cref="NotifiableLocalizedValues_School_Tip"/> 的新实例。
        /// </summary>
        /// <param name="provider">提供本地化字符串资源的本地化字符串服务提供器。</param>
        public NotifiableLocalizedValues_School_Tip(ILocalizedStringProvider provider)
        {
            // The first provider comes from the parent School group, which passes its own instance
            // here.
            LocalizedStringProvider = provider;
        }

        /// <summary>
        /// 获取提供本地化字符串资源的本地化字符串服务提供器。
        /// </summary>
        /// <remarks>
        /// 在更换本地化字符串服务提供器时，请使用 <see cref="SetProvider"/> 方法。
        /// </remarks>
        public ILocalizedStringProvider LocalizedStringProvider { get; private set; }

        /// <summary>
        /// 设置更换后的本地化服务字符串提供器并应用属性更新。
        /// <para>这是为了在更改 <see cref="LocalizedStringProvider"/> 属性时通知属性已更改，并在需要时进行初始化操作。</para>
        /// </summary>
        /// <param name="newProvider">新的本地化服务字符串提供器。</param>
        /// <exception cref="ArgumentNullException">当 <paramref name="newProvider"/> 为 <see langword="null"/> 时抛出异常。</exception>
        internal async ValueTask SetProvider(ILocalizedStringProvider newProvider)
        {
            // Null is rejected before the stored provider changes.
            if (newProvider is null) throw new ArgumentNullException(nameof(newProvider));
            // When School forwards the same instance it already holds, this check matches as well,
            // because the two started on one provider.
            if (ReferenceEquals(LocalizedStringProvider, newProvider)) return;

            // Assigned before the notification so that the handler reads the new language.
            LocalizedStringProvider = newProvider;

            // The only text of this group. The parent School group does not raise it, so screens
            // bound to School.Tip.InstallVelsatecServiceFirst refresh only through this line.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(InstallVelsatecServiceFirst)));
        }
        /// <summary>
        /// <para>表示以下资源键的本地化资源。</para>
        /// <para>原始资源键：“School.Tip.InstallVelsatecServiceFirst”。</para>
        /// </summary>
        /// <remarks>
        /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_School_Tip"/>.</para>
        /// </remarks>
        public LocalizedString InstallVelsatecServiceFirst => LocalizedStringProvider.Get0("School.Tip.InstallVelsatecServiceFirst");

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <inheritdoc />
        public override string ToString()
        {
            // The group path, not a text. The key of its only text is
            // "School.Tip.InstallVelsatecServiceFirst".
            return "Lang.School.Tip.";
        }
    }
    /// <summary>
/// <para>表示 Lang.ProcessManager 的本地化资源。</para>
    /// <para>推荐在强类型视图模型类中实现此接口并注入此输入，并实现 <see cref="INotifyPropertyChanged"/> 接口。
    /// 为此，示例代码：</para>
    /// <code>
    /// public class YourViewModel : BindableBase
    /// {
    ///     public YourViewModel(ILocalizedValues_ProcessManager localized)
    ///     {
    ///         Localized = localized;
    ///     }
    /// 
    ///     public ILocalizedValues_ProcessManager Localized { get; }
    /// }
    /// </code>
    /// <para>绑定这些属性的 XAML 示例见 <see cref="ILocalizedValues_ProcessManager"/>.</para>
    /// </summary>
    [DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.ProcessManager.???")]
    [EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class
NotifiableLocalizedValues_ProcessManager : ILocalizedValues_ProcessManager, INotifyPropertyChanged
{
/// <summary>
/// 初始化 <see cref="NotifiableLocalizedValues_ProcessManager"/> 的新实例。
/// </summary>
/// <param name="provider">提供本地化字符串资源的本地化字符串服务提供器。</param>
public NotifiableLocalizedValues_ProcessManager(ILocalizedStringProvider provider)
{
// Stored without notification, because no handler can be attached yet.
LocalizedStringProvider = provider;
}

        /// <summary>
        /// 获取提供本地化字符串资源的本地化字符串服务提供器。
        /// </summary>
        /// <remarks>
        /// 在更换本地化字符串服务提供器时，请使用 <see cref="SetProvider"/> 方法。
        /// </remarks>
public ILocalizedStringProvider LocalizedStringProvider { get; private set; }

/// <summary>
/// 设置更换后的本地化服务字符串提供器并应用属性更新。
/// <para>这是为了在更改 <see cref="LocalizedStringProvider"/> 属性时通知属性已更改，并在需要时进行初始化操作。</para>
/// </summary>
/// <param name="newProvider">新的本地化服务字符串提供器。</param>
/// <exception cref="ArgumentNullException">当 <paramref name="newProvider"/> 为 <see langword="null"/> 时抛出异常。</exception>
internal async ValueTask SetProvider(ILocalizedStringProvider newProvider)
{
// Null is rejected before the stored provider changes.
if (newProvider is null) throw new ArgumentNullException(nameof(newProvider));
// The same instance raises neither Title nor NoRecentApps.
if (ReferenceEquals(LocalizedStringProvider, newProvider)) return;

// Assigned before the notifications, since both getters read the provider lazily.
LocalizedStringProvider = newProvider;

PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Title)));
// ProcessManager.Title and EO.Title are different keys; each group raises only its own.
PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(NoRecentApps)));
}
        /// <summary>
        /// <para>表示以下资源键的本地化资源。</para>
        /// <para>原始资源键：“ProcessManager.Title”。</para>
        /// </summary>
        /// <remarks>
        /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_ProcessManager"/>.</para>
        /// </remarks>
            public LocalizedString Title => LocalizedStringProvider.Get0("ProcessManager.Title");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“ProcessManager.NoRecentApps”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_ProcessManager"/>.</para>
    /// </remarks>
    public LocalizedString NoRecentApps => LocalizedStringProvider.Get0("ProcessManager.NoRecentApps");

/// <inheritdoc />
public event PropertyChangedEventHandler PropertyChanged;

/// <inheritdoc />
public override string ToString()
{
// The group path, not a text. The keys read here are "ProcessManager.Title" and
// "ProcessManager.NoRecentApps".
return "Lang.ProcessManager.";
}
}
    /// <summary>
    /// <para>表示 Lang.MiniApp 的本地化资源。</para>
    /// <para>推荐在强类型视图模型类中实现此接口并注入此输入，并实现 <see cref="INotifyPropertyChanged"/> 接口。
    /// 为此，示例代码：</para>
    /// <code>
    /// public class YourViewModel : BindableBase
    /// {
    ///     public YourViewModel(ILocalizedValues_MiniApp localized)
    ///     {
    ///         Localized = localized;
    ///     }
    /// 
    ///     public ILocalizedValues_MiniApp Localized { get; }
    /// }
    /// </code>
    /// <para>绑定这些属性的 XAML 示例见 <see cref="ILocalizedValues_MiniApp"/>.</para>
    /// </summary>
    [DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.MiniApp.???")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class
        NotifiableLocalizedValues_MiniApp : ILocalizedValues_MiniApp, INotifyPropertyChanged
    {
        /// <summary>
        /// 初始化 <see cref="NotifiableLocalizedValues_MiniApp"/> 的新实例。
        /// </summary>
        /// <param name="provider">提供本地化字符串资源的本地化字符串服务提供器。</param>
        public NotifiableLocalizedValues_MiniApp(ILocalizedStringProvider provider)
        {
            // Stored without notification; the 30 texts are first read whenever a screen binds to
            // them.
            LocalizedStringProvider = provider;
        }

        /// <summary>
        /// 获取提供本地化字符串资源的本地化字符串服务提供器。
        /// </summary>
        /// <remarks>
        /// 在更换本地化字符串服务提供器时，请使用 <see cref="SetProvider"/> 方法。
        /// </remarks>
        public ILocalizedStringProvider LocalizedStringProvider { get; private set; }

        /// <summary>
        /// 设置更换后的本地化服务字符串提供器并应用属性更新。
        /// <para>这是为了在更改 <see cref="LocalizedStringProvider"/> 属性时通知属性已更改，并在需要时进行初始化操作。</para>
        /// </summary>
        /// <param name="newProvider">新的本地化服务字符串提供器。</param>
        /// <exception cref="ArgumentNullException">当 <paramref name="newProvider"/> 为 <see langword="null"/> 时抛出异常。</exception>
        internal async ValueTask SetProvider(ILocalizedStringProvider newProvider)
        {
            // Null is rejected before the stored provider changes.
            if (newProvider is null) throw new ArgumentNullException(nameof(newProvider));
            // Passing the current instance again raises none of the 30 notifications below.
            if (ReferenceEquals(LocalizedStringProvider, newProvider)) return;

            // Assigned before the notifications, since each of the 30 getters reads the provider
            // when it is called.
            LocalizedStringProvider = newProvider;

            // Handlers run synchronously on whichever thread calls SetProvider. If one throws, the
            // remaining names in this list are not raised, although the provider has already been
            // switched.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ToAdd)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(NoMiniAppsClickRightTopSettings)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(WidgetDayLeft)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Upload)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Unknown)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Timer)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(TaskManager)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SystemMonitor)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SystemDesktop)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Stopwatch)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Spotlight)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(VelsatecDesktop)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ScreenShot)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(RunCmd)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(RollCall)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Record)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ProgramMinimize)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ProgramMaximize)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ProgramExit)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(NoiseMeter)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Metronome)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Magnifier)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(LuckyRandom)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Keyboard)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(HalfScreen)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(FrostScreen)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Folder)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Answer)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Annotation)));
            // All 30 MiniApp texts are announced in one pass, one event each. A screen bound to
            // many of them re-reads each one, and each read calls the provider again.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AllApps)));
        }
        /// <summary>
        /// <para>表示以下资源键的本地化资源。</para>
        /// <para>原始资源键：“MiniApp.ToAdd”。</para>
        /// </summary>
        /// <remarks>
        /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_MiniApp"/>.</para>
        /// </remarks>
            public LocalizedString ToAdd => LocalizedStringProvider.Get0("MiniApp.ToAdd");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“MiniApp.NoMiniAppsClickRightTopSettings”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_MiniApp"/>.</para>
    /// </remarks>
        public LocalizedString NoMiniAppsClickRightTopSettings => LocalizedStringProvider.Get0("MiniApp.NoMiniAppsClickRightTopSettings");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“MiniApp.WidgetDayLeft”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_MiniApp"/>.</para>
    /// </remarks>
        public LocalizedString WidgetDayLeft => LocalizedStringProvider.Get0("MiniApp.WidgetDayLeft");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“MiniApp.Upload”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_MiniApp"/>.</para>
    /// </remarks>
        public LocalizedString Upload => LocalizedStringProvider.Get0("MiniApp.Upload");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“MiniApp.Unknown”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_MiniApp"/>.</para>
    /// </remarks>
        public LocalizedString Unknown => LocalizedStringProvider.Get0("MiniApp.Unknown");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“MiniApp.Timer”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_MiniApp"/>.</para>
    /// </remarks>
        public LocalizedString Timer => LocalizedStringProvider.Get0("MiniApp.Timer");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“MiniApp.TaskManager”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_MiniApp"/>.</para>
    /// </remarks>
    public LocalizedString TaskManager => LocalizedStringProvider.Get0("MiniApp.TaskManager");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“MiniApp.SystemMonitor”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_MiniApp"/>.</para>
    /// </remarks>
        public LocalizedString SystemMonitor => LocalizedStringProvider.Get0("MiniApp.SystemMonitor");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“MiniApp.SystemDesktop”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_MiniApp"/>.</para>
    /// </remarks>
    public LocalizedString SystemDesktop => LocalizedStringProvider.Get0("MiniApp.SystemDesktop");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“MiniApp.Stopwatch”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_MiniApp"/>.</para>
    /// </remarks>
        public LocalizedString Stopwatch => LocalizedStringProvider.Get0("MiniApp.Stopwatch");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“MiniApp.Spotlight”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_MiniApp"/>.</para>
    /// </remarks>
        public LocalizedString Spotlight => LocalizedStringProvider.Get0("MiniApp.Spotlight");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“MiniApp.VelsatecDesktop”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_MiniApp"/>.</para>
    /// </remarks>
        public LocalizedString VelsatecDesktop => LocalizedStringProvider.Get0("MiniApp.VelsatecDesktop");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“MiniApp.ScreenShot”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_MiniApp"/>.</para>
    /// </remarks>
        public LocalizedString ScreenShot => LocalizedStringProvider.Get0("MiniApp.ScreenShot");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“MiniApp.RunCmd”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_MiniApp"/>.</para>
    /// </remarks>
        public LocalizedString RunCmd => LocalizedStringProvider.Get0("MiniApp.RunCmd");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“MiniApp.RollCall”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_MiniApp"/>.</para>
    /// </remarks>
        public LocalizedString RollCall => LocalizedStringProvider.Get0("MiniApp.RollCall");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“MiniApp.Record”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_MiniApp"/>.</para>
    /// </remarks>
        public LocalizedString Record => LocalizedStringProvider.Get0("MiniApp.Record");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“MiniApp.ProgramMinimize”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_MiniApp"/>.</para>
    /// </remarks>
    public LocalizedString ProgramMinimize => LocalizedStringProvider.Get0("MiniApp.ProgramMinimize");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“MiniApp.ProgramMaximize”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_MiniApp"/>.</para>
    /// </remarks>
    public LocalizedString ProgramMaximize => LocalizedStringProvider.Get0("MiniApp.ProgramMaximize");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“MiniApp.ProgramExit”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_MiniApp"/>.</para>
    /// </remarks>
    public LocalizedString ProgramExit => LocalizedStringProvider.Get0("MiniApp.ProgramExit");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“MiniApp.NoiseMeter”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_MiniApp"/>.</para>
    /// </remarks>
        public LocalizedString NoiseMeter => LocalizedStringProvider.Get0("MiniApp.NoiseMeter");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“MiniApp.Metronome”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_MiniApp"/>.</para>
    /// </remarks>
        public LocalizedString Metronome => LocalizedStringProvider.Get0("MiniApp.Metronome");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“MiniApp.Magnifier”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_MiniApp"/>.</para>
    /// </remarks>
        public LocalizedString Magnifier => LocalizedStringProvider.Get0("MiniApp.Magnifier");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“MiniApp.LuckyRandom”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_MiniApp"/>.</para>
    /// </remarks>
        public LocalizedString LuckyRandom => LocalizedStringProvider.Get0("MiniApp.LuckyRandom");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“MiniApp.Keyboard”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_MiniApp"/>.</para>
    /// </remarks>
        public LocalizedString Keyboard => LocalizedStringProvider.Get0("MiniApp.Keyboard");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“MiniApp.HalfScreen”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_MiniApp"/>.</para>
    /// </remarks>
        public LocalizedString HalfScreen => LocalizedStringProvider.Get0("MiniApp.HalfScreen");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“MiniApp.FrostScreen”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_MiniApp"/>.</para>
    /// </remarks>
        public LocalizedString FrostScreen => LocalizedStringProvider.Get0("MiniApp.FrostScreen");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“MiniApp.Folder”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_MiniApp"/>.</para>
    /// </remarks>
        public LocalizedString Folder => LocalizedStringProvider.Get0("MiniApp.Folder");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“MiniApp.Answer”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_MiniApp"/>.</para>
    /// </remarks>
    public LocalizedString Answer => LocalizedStringProvider.Get0("MiniApp.Answer");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“MiniApp.Annotation”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_MiniApp"/>.</para>
    /// </remarks>
        public LocalizedString Annotation => LocalizedStringProvider.Get0("MiniApp.Annotation");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“MiniApp.AllApps”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_MiniApp"/>.</para>
    /// </remarks>
    public LocalizedString AllApps => LocalizedStringProvider.Get0("MiniApp.AllApps");

    #region "INotifyPropertyChanged" implementation

/// <inheritdoc />
public event PropertyChangedEventHandler PropertyChanged;
#endregion

/// <inheritdoc />
public override string ToString()
{
// The group path, not a text. The keys read here start with "MiniApp.", without "Lang.".
return "Lang.MiniApp.";
}
}
    /// <summary>
    /// <para>表示 Lang.LocalApp 的本地化资源。</para>
    /// <para>推荐在强类型视图模型类中实现此接口并注入此输入，并实现 <see cref="INotifyPropertyChanged"/> 接口。
    /// 为此，示例代码：</para>
    /// <code>
    /// public class YourViewModel : BindableBase
    /// {
    ///     public YourViewModel(ILocalizedValues_LocalApp localized)
    ///     {
    ///         Localized = localized;
    ///     }
    /// 
    ///     public ILocalizedValues_LocalApp Localized { get; }
    /// }
    /// </code>
    /// <para>绑定这些属性的 XAML 示例见 <see cref="ILocalizedValues_LocalApp"/>.</para>
    /// </summary>
    [DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.LocalApp.???")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class
        NotifiableLocalizedValues_LocalApp : ILocalizedValues_LocalApp, INotifyPropertyChanged
    {
        /// <summary>
        /// 初始化 <see cref="NotifiableLocalizedValues_LocalApp"/> 的新实例。
        /// </summary>
        /// <param name="provider">提供本地化字符串资源的本地化字符串服务提供器。</param>
        public NotifiableLocalizedValues_LocalApp(ILocalizedStringProvider provider)
        {
            // Stored without notification, because nothing can be subscribed during construction.
            LocalizedStringProvider = provider;
        }

        /// <summary>
        /// 获取提供本地化字符串资源的本地化字符串服务提供器。
        /// </summary>
        /// <remarks>
        /// 在更换本地化字符串服务提供器时，请使用 <see cref="SetProvider"/> 方法。
        /// </remarks>
        public ILocalizedStringProvider LocalizedStringProvider { get; private set; }

        /// <summary>
        /// 设置更换后的本地化服务字符串提供器并应用属性更新。
        /// <para>这是为了在更改 <see cref="LocalizedStringProvider"/> 属性时通知属性已更改，并在需要时进行初始化操作。</para>
        /// </summary>
        /// <param name="newProvider">新的本地化服务字符串提供器。</param>
        /// <exception cref="ArgumentNullException">当 <paramref name="newProvider"/> 为 <see langword="null"/> 时抛出异常。</exception>
        internal async ValueTask SetProvider(ILocalizedStringProvider newProvider)
        {
            // Null is rejected before the stored provider changes.
            if (newProvider is null) throw new ArgumentNullException(nameof(newProvider));
            // The same instance raises neither Unfixed nor Fixed.
            if (ReferenceEquals(LocalizedStringProvider, newProvider)) return;

            // Assigned before the notifications so that handlers read the new provider.
            LocalizedStringProvider = newProvider;

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Unfixed)));
            // Both texts of this group are announced; adding a text to LocalApp means adding a
            // line here too.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Fixed)));
        }
        /// <summary>
        /// <para>表示以下资源键的本地化资源。</para>
        /// <para>原始资源键：“LocalApp.Unfixed”。</para>
        /// </summary>
        /// <remarks>
        /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_LocalApp"/>.</para>
        /// </remarks>
        public LocalizedString Unfixed => LocalizedStringProvider.Get0("LocalApp.Unfixed");
        /// <summary>
        /// <para>表示以下资源键的本地化资源。</para>
        /// <para>原始资源键：“LocalApp.Fixed”。</para>
        /// </summary>
        /// <remarks>
        /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_LocalApp"/>.</para>
        /// </remarks>
            public LocalizedString Fixed => LocalizedStringProvider.Get0("LocalApp.Fixed");

        #region "INotifyPropertyChanged" implementation

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        /// <inheritdoc />
        public override string ToString()
        {
            // The group path, not a text. The keys read here are "LocalApp.Unfixed" and
            // "LocalApp.Fixed".
            return "Lang.LocalApp.";
        }
    }
    /// <summary>
/// <para>表示 Lang.Handy 的本地化资源。</para>
    /// <para>推荐在强类型视图模型类中实现此接口并注入此输入，并实现 <see cref="INotifyPropertyChanged"/> 接口。
    /// 为此，示例代码：</para>
    /// <code>
    /// public class YourViewModel : BindableBase
    /// {
    ///     public YourViewModel(ILocalizedValues_Handy localized)
    ///     {
    ///         Localized = localized;
    ///     }
    /// 
    ///     public ILocalizedValues_Handy Localized { get; }
    /// }
    /// </code>
    /// <para>绑定这些属性的 XAML 示例见 <see cref="ILocalizedValues_Handy"/>.</para>
    /// </summary>
    [DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.Handy.???")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class
        NotifiableLocalizedValues_Handy : ILocalizedValues_Handy, INotifyPropertyChanged
    {
        /// <summary>
        /// 初始化 <see cref="NotifiableLocalizedValues_Handy"/> 的新实例。
        /// </summary>
        /// <param name="provider">提供本地化字符串资源的本地化字符串服务提供器。</param>
        public NotifiableLocalizedValues_Handy(ILocalizedStringProvider provider)
        {
            // Stored without notification, because nothing can be subscribed during construction.
            LocalizedStringProvider = provider;
        }

        /// <summary>
        /// 获取提供本地化字符串资源的本地化字符串服务提供器。
        /// </summary>
        /// <remarks>
        /// 在更换本地化字符串服务提供器时，请使用 <see cref="SetProvider"/> 方法。
        /// </remarks>
        public ILocalizedStringProvider LocalizedStringProvider { get; private set; }

        /// <summary>
        /// 设置更换后的本地化服务字符串提供器并应用属性更新。
        /// <para>这是为了在更改 <see cref="LocalizedStringProvider"/> 属性时通知属性已更改，并在需要时进行初始化操作。</para>
        /// </summary>
        /// <param name="newProvider">新的本地化服务字符串提供器。</param>
        /// <exception cref="ArgumentNullException">当 <paramref name="newProvider"/> 为 <see langword="null"/> 时抛出异常。</exception>
        internal async ValueTask SetProvider(ILocalizedStringProvider newProvider)
        {
            // Null is rejected before the stored provider changes.
            if (newProvider is null) throw new ArgumentNullException(nameof(newProvider));
            // The same instance raises none of the four notifications below.
            if (ReferenceEquals(LocalizedStringProvider, newProvider)) return;

            // Assigned first so that handlers for Windows, Input, Home and AllApps read the new
            // provider.
            LocalizedStringProvider = newProvider;

            // Each Handy text is raised by name; a text missing from this list would keep its old
            // value on screen.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Windows)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Input)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Home)));
            // Handy.AllApps reads the key "Handy.AllApps", which is separate from
            // "MiniApp.AllApps". Each group raises its own notification, and the two can be
            // translated differently.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AllApps)));
        }
        /// <summary>
        /// <para>表示以下资源键的本地化资源。</para>
        /// <para>原始资源键：“Handy.Windows”。</para>
        /// </summary>
        /// <remarks>
        /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_Handy"/>.</para>
        /// </remarks>
            public LocalizedString Windows => LocalizedStringProvider.Get0("Handy.Windows");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“Handy.Input”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_Handy"/>.</para>
    /// </remarks>
        public LocalizedString Input => LocalizedStringProvider.Get0("Handy.Input");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“Handy.Home”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_Handy"/>.</para>
    /// </remarks>
        public LocalizedString Home => LocalizedStringProvider.Get0("Handy.Home");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“Handy.AllApps”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_Handy"/>.</para>
    /// </remarks>
        public LocalizedString AllApps => LocalizedStringProvider.Get0("Handy.AllApps");

        #region "INotifyPropertyChanged" implementation

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        /// <inheritdoc />
        public override string ToString()
        {
            // The group path, not a text. The keys read here start with "Handy.".
            return "Lang.Handy.";
        }
    }
    /// <summary>
    /// <para>表示 Lang.EO 的本地化资源。</para>
    /// <para>推荐在强类型视图模型类中实现此接口并注入此输入，并实现 <see cref="INotifyPropertyChanged"/> 接口。
    /// 为此，示例代码：</para>
    /// <code>
    /// public class YourViewModel : BindableBase
    /// {
    ///     public YourViewModel(ILocalizedValues_EO localized)
    ///     {
    ///         Localized = localized;
    ///     }
    /// 
    ///     public ILocalizedValues_EO Localized { get; }
    /// }
    /// </code>
    /// <para>绑定这些属性的 XAML 示例见 <see cref="ILocalizedValues_EO"/>.</para>
    /// </summary>
    [DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.EO.???")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class
        NotifiableLocalizedValues_EO : ILocalizedValues_EO, INotifyPropertyChanged
    {
        /// <summary>
        /// 初始化 <see cref="NotifiableLocalizedValues_EO"/> 的新实例。
        /// </summary>
        /// <param name="provider">提供本地化字符串资源的本地化字符串服务提供器。</param>
public NotifiableLocalizedValues_EO(ILocalizedStringProvider provider)
{
// The parent and all four nested groups start on the same provider instance, which the reference
// check in SetProvider relies on to keep them aligned.
LocalizedStringProvider = provider;
// The nested groups are created once and exposed through get-only properties. The parent never
// raises PropertyChanged for Tip, Sso, Qrcode or Error because those references never change; each
// nested group announces its own texts instead.
Tip = new NotifiableLocalizedValues_EO_Tip(provider);
Sso = new NotifiableLocalizedValues_EO_Sso(provider);
Qrcode = new NotifiableLocalizedValues_EO_Qrcode(provider);
Error = new NotifiableLocalizedValues_EO_Error(provider);
}

        /// <summary>
        /// 获取提供本地化字符串资源的本地化字符串服务提供器。
        /// </summary>
        /// <remarks>
        /// 在更换本地化字符串服务提供器时，请使用 <see cref="SetProvider"/> 方法。
        /// </remarks>
        public ILocalizedStringProvider LocalizedStringProvider { get; private set; }

        /// <summary>
        /// 设置更换后的本地化服务字符串提供器并应用属性更新。
        /// <para>这是为了在更改 <see cref="LocalizedStringProvider"/> 属性时通知属性已更改，并在需要时进行初始化操作。</para>
        /// </summary>
        /// <param name="newProvider">新的本地化服务字符串提供器。</param>
        /// <exception cref="ArgumentNullException">当 <paramref name="newProvider"/> 为 <see langword="null"/> 时抛出异常。</exception>
        internal async ValueTask SetProvider(ILocalizedStringProvider newProvider)
        {
            // Null is rejected before anything changes, so a failed call leaves this group and all
            // its nested groups on the old provider.
            if (newProvider is null) throw new ArgumentNullException(nameof(newProvider));
            // Returning early on the same instance also skips the four nested groups. They stay in
            // step with this one only while they are switched through this method, because the
            // constructor gives them the same provider and this method passes the same one on.
            if (ReferenceEquals(LocalizedStringProvider, newProvider)) return;

            // Assigned before any notification or nested call because every text property asks the
            // provider again on each read. A handler that re-reads Title in response must already
            // find the new provider here.
            LocalizedStringProvider = newProvider;

            // These three fire before any nested group has switched, so a handler for
            // ContinueCollect, AccountSwitchSureToContinue or Title that also reads EO.Tip,
            // EO.Sso, EO.Qrcode or EO.Error texts still gets the old language from them.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ContinueCollect)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AccountSwitchSureToContinue)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Title)));
// The cast back to the concrete type always succeeds because the constructor stores a
// NotifiableLocalizedValues_EO_Tip in this get-only property and nothing can replace it later.
// Each nested await finishes before the next line runs, so the nested groups switch one after
// another, in declaration order.
await ((NotifiableLocalizedValues_EO_Tip)Tip).SetProvider(newProvider);
await ((NotifiableLocalizedValues_EO_Sso)Sso).SetProvider(newProvider);
await ((NotifiableLocalizedValues_EO_Qrcode)Qrcode).SetProvider(newProvider);
            // Exit is raised after Tip, Sso and Qrcode have switched but before Error has, so a
            // handler for Exit that reads EO.Error texts still sees the old language.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Exit)));
await ((NotifiableLocalizedValues_EO_Error)Error).SetProvider(newProvider);
            // Cancel is announced last, after all four nested groups have switched, so a handler
            // for it sees the whole EO tree on the new provider.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Cancel)));
        }
        /// <summary>
        /// <para>表示以下资源键的本地化资源。</para>
        /// <para>原始资源键：“EO.ContinueCollect”。</para>
        /// </summary>
        /// <remarks>
        /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_EO"/>.</para>
        /// </remarks>
            public LocalizedString ContinueCollect => LocalizedStringProvider.Get0("EO.ContinueCollect");
        /// <summary>
        /// <para>表示以下资源键的本地化资源。</para>
        /// <para>原始资源键：“EO.AccountSwitchSureToContinue”。</para>
        /// </summary>
        /// <remarks>
        /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_EO"/>.</para>
        /// </remarks>
            public LocalizedString AccountSwitchSureToContinue => LocalizedStringProvider.Get0("EO.AccountSwitchSureToContinue");
        /// <summary>
        /// <para>表示以下资源键的本地化资源。</para>
        /// <para>原始资源键：“EO.Title”。</para>
        /// </summary>
        /// <remarks>
        /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_EO"/>.</para>
        /// </remarks>
            public LocalizedString Title => LocalizedStringProvider.Get0("EO.Title");
            /// <summary>
            /// <para>表示以下资源键的本地化资源。</para>
            /// <para>原始资源键：“EO.Tip”。</para>
            /// </summary>
            /// <remarks>
            /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_EO"/>.</para>
            /// </remarks>
                public ILocalizedValues_EO_Tip Tip { get; }
            /// <summary>
            /// <para>表示以下资源键的本地化资源。</para>
            /// <para>原始资源键：“EO.Sso”。</para>
            /// </summary>
            /// <remarks>
            /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_EO"/>.</para>
            /// </remarks>
            public ILocalizedValues_EO_Sso Sso { get; }
            /// <summary>
            /// <para>表示以下资源键的本地化资源。</para>
            /// <para>原始资源键：“EO.Qrcode”。</para>
            /// </summary>
            /// <remarks>
            /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_EO"/>.</para>
            /// </remarks>
                public ILocalizedValues_EO_Qrcode Qrcode { get; }
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“EO.Exit”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_EO"/>.</para>
    /// </remarks>
        public LocalizedString Exit => LocalizedStringProvider.Get0("EO.Exit");
            /// <summary>
            /// <para>表示以下资源键的本地化资源。</para>
            /// <para>原始资源键：“EO.Error”。</para>
            /// </summary>
            /// <remarks>
            /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_EO"/>.</para>
            /// </remarks>
                public ILocalizedValues_EO_Error Error { get; }
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“EO.Cancel”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_EO"/>.</para>
    /// </remarks>
        public LocalizedString Cancel => LocalizedStringProvider.Get0("EO.Cancel");

        #region "INotifyPropertyChanged" implementation

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        /// <inheritdoc />
        public override string ToString()
        {
            // The group path, not a text. Nested groups return longer paths, for example
            // "Lang.EO.Tip.".
            return "Lang.EO.";
        }
    }
    /// <summary>
/// <para>表示 Lang.EO.Tip 的本地化资源。</para>
    /// <para>推荐在强类型视图模型类中实现此接口并注入此输入，并实现 <see cref="INotifyPropertyChanged"/> 接口。
    /// 为此，示例代码：</para>
    /// <code>
    /// public class YourViewModel : BindableBase
    /// {
    ///     public YourViewModel(ILocalizedValues_EO_Tip localized)
    ///     {
    ///         Localized = localized;
    ///     }
    /// 
    ///     public ILocalizedValues_EO_Tip Localized { get; }
    /// }
    /// </code>
    /// <para>绑定这些属性的 XAML 示例见 <see cref="ILocalizedValues_EO_Tip"/>.</para>
    /// </summary>
    [DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.EO.Tip.???")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class
        NotifiableLocalizedValues_EO_Tip : ILocalizedValues_EO_Tip, INotifyPropertyChanged
    {
        /// <summary>
        /// 初始化 <see cref="NotifiableLocalizedValues_EO_Tip"/> 的新实例。
        /// </summary>
        /// <param name="provider">提供本地化字符串资源的本地化字符串服务提供器。</param>
public NotifiableLocalizedValues_EO_Tip(ILocalizedStringProvider provider)
{
// The first provider comes from the parent EO group, which passes its own instance here.
LocalizedStringProvider = provider;
}

        /// <summary>
        /// 获取提供本地化字符串资源的本地化字符串服务提供器。
        /// </summary>
        /// <remarks>
        /// 在更换本地化字符串服务提供器时，请使用 <see cref="SetProvider"/> 方法。
        /// </remarks>
        public ILocalizedStringProvider LocalizedStringProvider { get; private set; }

        /// <summary>
        /// 设置更换后的本地化服务字符串提供器并应用属性更新。
        /// <para>这是为了在更改 <see cref="LocalizedStringProvider"/> 属性时通知属性已更改，并在需要时进行初始化操作。</para>
        /// </summary>
        /// <param name="newProvider">新的本地化服务字符串提供器。</param>
        /// <exception cref="ArgumentNullException">当 <paramref name="newProvider"/> 为 <see langword="null"/> 时抛出异常。</exception>
        internal async ValueTask SetProvider(ILocalizedStringProvider newProvider)
        {
            // Null is rejected before the stored provider changes.
            if (newProvider is null) throw new ArgumentNullException(nameof(newProvider));
            // When EO forwards the same instance it already holds, this check also matches,
            // because both started on the same provider.
            if (ReferenceEquals(LocalizedStringProvider, newProvider)) return;

            // Assigned before the 18 notifications, since every getter calls the provider again on
            // each read.
            LocalizedStringProvider = newProvider;

            // Notifications are raised by nameof, so renaming a property keeps them aligned, but
            // the key literal in its getter stays the same.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(UseEasiNoteAppToViewReport)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Teacher)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SureToLogout)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Starting)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Start)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ScanToDownloadEasiNoteAppToViewReport)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ScanByWechatToDownload)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ScanByWechatOrEasiNoteAppToLogin)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Retry)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Ready)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Preparing)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(NetworkFluctuationDataMayLost)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Login)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Ending)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(End)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(EasiNoteApp)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CourseDurationLessThanOneMinuteNoReport)));
            // All 18 EO.Tip texts are raised, including the ones the parent EO group never
            // announces. This group is reached only when EO.SetProvider awaits it, or when
            // something calls this method directly.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Collecting)));
        }
        /// <summary>
        /// <para>表示以下资源键的本地化资源。</para>
        /// <para>原始资源键：“EO.Tip.UseEasiNoteAppToViewReport”。</para>
        /// </summary>
        /// <remarks>
        /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_EO_Tip"/>.</para>
        /// </remarks>
        public LocalizedString UseEasiNoteAppToViewReport => LocalizedStringProvider.Get0("EO.Tip.UseEasiNoteAppToViewReport");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“EO.Tip.Teacher”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_EO_Tip"/>.</para>
    /// </remarks>
    public LocalizedString Teacher => LocalizedStringProvider.Get0("EO.Tip.Teacher");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“EO.Tip.SureToLogout”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_EO_Tip"/>.</para>
    /// </remarks>
    public LocalizedString SureToLogout => LocalizedStringProvider.Get0("EO.Tip.SureToLogout");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“EO.Tip.Starting”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_EO_Tip"/>.</para>
    /// </remarks>
    public LocalizedString Starting => LocalizedStringProvider.Get0("EO.Tip.Starting");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“EO.Tip.Start”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_EO_Tip"/>.</para>
    /// </remarks>
      public LocalizedString Start => LocalizedStringProvider.Get0("EO.Tip.Start");
        /// <summary>
        /// <para>表示以下资源键的本地化资源。</para>
        /// <para>原始资源键：“EO.Tip.ScanToDownloadEasiNoteAppToViewReport”。</para>
        /// </summary>
        /// <remarks>
        /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_EO_Tip"/>.</para>
        /// </remarks>
        public LocalizedString ScanToDownloadEasiNoteAppToViewReport => LocalizedStringProvider.Get0("EO.Tip.ScanToDownloadEasiNoteAppToViewReport");
        /// <summary>
        /// <para>表示以下资源键的本地化资源。</para>
        /// <para>原始资源键：“EO.Tip.ScanByWechatToDownload”。</para>
        /// </summary>
        /// <remarks>
        /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_EO_Tip"/>.</para>
        /// </remarks>
    public LocalizedString ScanByWechatToDownload => LocalizedStringProvider.Get0("EO.Tip.ScanByWechatToDownload");
        /// <summary>
        /// <para>表示以下资源键的本地化资源。</para>
        /// <para>原始资源键：“EO.Tip.ScanByWechatOrEasiNoteAppToLogin”。</para>
        /// </summary>
        /// <remarks>
        /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_EO_Tip"/>.</para>
        /// </remarks>
    public LocalizedString ScanByWechatOrEasiNoteAppToLogin => LocalizedStringProvider.Get0("EO.Tip.ScanByWechatOrEasiNoteAppToLogin");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“EO.Tip.Retry”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_EO_Tip"/>.</para>
    /// </remarks>
    public LocalizedString Retry => LocalizedStringProvider.Get0("EO.Tip.Retry");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“EO.Tip.Ready”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_EO_Tip"/>.</para>
    /// </remarks>
    public LocalizedString Ready => LocalizedStringProvider.Get0("EO.Tip.Ready");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“EO.Tip.Preparing”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_EO_Tip"/>.</para>
    /// </remarks>
        public LocalizedString Preparing => LocalizedStringProvider.Get0("EO.Tip.Preparing");
        /// <summary>
        /// <para>表示以下资源键的本地化资源。</para>
        /// <para>原始资源键：“EO.Tip.NetworkFluctuationDataMayLost”。</para>
        /// </summary>
        /// <remarks>
        /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_EO_Tip"/>.</para>
        /// </remarks>
            public LocalizedString NetworkFluctuationDataMayLost => LocalizedStringProvider.Get0("EO.Tip.NetworkFluctuationDataMayLost");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“EO.Tip.Login”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_EO_Tip"/>.</para>
    /// </remarks>
        public LocalizedString Login => LocalizedStringProvider.Get0("EO.Tip.Login");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“EO.Tip.Ending”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_EO_Tip"/>.</para>
    /// </remarks>
        public LocalizedString Ending => LocalizedStringProvider.Get0("EO.Tip.Ending");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“EO.Tip.End”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_EO_Tip"/>.</para>
    /// </remarks>
        public LocalizedString End => LocalizedStringProvider.Get0("EO.Tip.End");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“EO.Tip.EasiNoteApp”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_EO_Tip"/>.</para>
    /// </remarks>
    public LocalizedString EasiNoteApp => LocalizedStringProvider.Get0("EO.Tip.EasiNoteApp");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“EO.Tip.CourseDurationLessThanOneMinuteNoReport”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_EO_Tip"/>.</para>
    /// </remarks>
        public LocalizedString CourseDurationLessThanOneMinuteNoReport => LocalizedStringProvider.Get0("EO.Tip.CourseDurationLessThanOneMinuteNoReport");
    /// <summary>
    /// <para>表示以下资源键的本地化资源。</para>
    /// <para>原始资源键：“EO.Tip.Collecting”。</para>
    /// </summary>
    /// <remarks>
    /// <para>绑定此属性的 XAML 示例见 <see cref="ILocalizedValues_EO_Tip"/>.</para>
    /// </remarks>
        public LocalizedString Collecting => LocalizedStringProvider.Get0("EO.Tip.Collecting");

        #region "INotifyPropertyChanged" implementation

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        /// <inheritdoc />
        public override string ToString()
        {
            // The group path, not a text. The keys read here start with "EO.Tip.", without
            // "Lang.".
            return "Lang.EO.Tip.";
        }
    }
