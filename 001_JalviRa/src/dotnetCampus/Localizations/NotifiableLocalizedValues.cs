/*
 * Serves as the root of the Lang texts: it builds one notifiable object per top-level group, all
 * sharing a starting provider, and lets the language be swapped at run time. It also acts as a
 * provider itself by forwarding the language tag and key lookups to whatever provider it currently
 * holds. SetProvider stores the new provider and then pushes it to each group in turn. Each group
 * then raises PropertyChanged for its texts, so bound views re-read them.
 */
#nullable disable

namespace dotnetCampus.Localizations;

using global::System;
using global::System.ComponentModel;
using global::System.Diagnostics;
using global::System.Text;
using global::System.Threading.Tasks;

/// <summary>
/// 包含本地化文本 <c>Lang.*</c> 的类。
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class NotifiableLocalizedValues : ILocalizedValues, ILocalizedStringProvider, INotifyPropertyChanged
{
    /// <summary>
    /// The constructor does not check provider for null; only SetProvider rejects null. Every group
    /// gets the same instance, which later lets each group's reference check skip a provider it
    /// already holds.
    /// </summary>
    public NotifiableLocalizedValues(ILocalizedStringProvider provider)
    {
        this.LocalizedStringProvider = provider;
        this.Iot = new NotifiableLocalizedValues_Iot(provider);
        this.MultiScreen = new NotifiableLocalizedValues_MultiScreen(provider);
        this.ThreeScreen = new NotifiableLocalizedValues_ThreeScreen(provider);
        this.EasiNote5 = new NotifiableLocalizedValues_EasiNote5(provider);
        this.EasiNote5C = new NotifiableLocalizedValues_EasiNote5C(provider);
        this.HalfScreen = new NotifiableLocalizedValues_HalfScreen(provider);
        this.Tips = new NotifiableLocalizedValues_Tips(provider);
        this.Toast = new NotifiableLocalizedValues_Toast(provider);
        this.SideBarSettings = new NotifiableLocalizedValues_SideBarSettings(provider);
        this.Settings = new NotifiableLocalizedValues_Settings(provider);
        this.School = new NotifiableLocalizedValues_School(provider);
        this.ProcessManager = new NotifiableLocalizedValues_ProcessManager(provider);
        this.MiniApp = new NotifiableLocalizedValues_MiniApp(provider);
        this.LocalApp = new NotifiableLocalizedValues_LocalApp(provider);
        this.Handy = new NotifiableLocalizedValues_Handy(provider);
        this.EO = new NotifiableLocalizedValues_EO(provider);
        this.DesktopFiles = new NotifiableLocalizedValues_DesktopFiles(provider);
        this.Confirm = new NotifiableLocalizedValues_Confirm(provider);
        this.App = new NotifiableLocalizedValues_App(provider);
        this.AllApp = new NotifiableLocalizedValues_AllApp(provider);
        this.Activation = new NotifiableLocalizedValues_Activation(provider);
        this.Abroad = new NotifiableLocalizedValues_Abroad(provider);
        this.Common = new NotifiableLocalizedValues_Common(provider);
        this.QrLogin = new NotifiableLocalizedValues_QrLogin(provider);
    }
    /// <summary>
    /// 获取提供本地化文本的提供程序。
    /// </summary>
    public ILocalizedStringProvider LocalizedStringProvider { get; private set; }
    /// <summary>
    /// Forwards to the provider held right now, so after SetProvider it reports the new language's
    /// tag.
    /// </summary>
    public string IetfLanguageTag => this.LocalizedStringProvider.IetfLanguageTag;
    /// <summary>
    /// Key lookups also go through the current provider; a key such as Toast.RestoreDefaultSuccess
    /// is passed on as given, with no group prefix added here.
    /// </summary>
    public string this[string key] => this.LocalizedStringProvider[key];
    /// <summary>
    /// Call this to switch language: passing the provider already held does nothing, and null
    /// throws before anything changes.
    /// </summary>
    internal async ValueTask SetProvider(ILocalizedStringProvider newProvider)
    {
        if (newProvider is null)
        {
            throw new ArgumentNullException(nameof(newProvider));
        }

        // Reference equality, not value equality, decides the no-op; a different instance for the
        // same language still triggers a full round of updates.
        if (ReferenceEquals(this.LocalizedStringProvider, newProvider))
        {
            return;
        }

        // The root switches first, so IetfLanguageTag and the indexer already report the new
        // provider while the groups below are still being updated.
        this.LocalizedStringProvider = newProvider;
        // Each cast matches the concrete type the constructor stored, since these properties are
        // get-only and set only there. Groups are awaited one by one in the constructor's order,
        // so a listener on a later group is notified after earlier groups already return the new
        // texts.
        await ((NotifiableLocalizedValues_Iot) this.Iot).SetProvider(newProvider);
        await ((NotifiableLocalizedValues_MultiScreen) this.MultiScreen).SetProvider(newProvider);
        await ((NotifiableLocalizedValues_ThreeScreen) this.ThreeScreen).SetProvider(newProvider);
        await ((NotifiableLocalizedValues_EasiNote5) this.EasiNote5).SetProvider(newProvider);
        await ((NotifiableLocalizedValues_EasiNote5C) this.EasiNote5C).SetProvider(newProvider);
        await ((NotifiableLocalizedValues_HalfScreen) this.HalfScreen).SetProvider(newProvider);
        await ((NotifiableLocalizedValues_Tips) this.Tips).SetProvider(newProvider);
        await ((NotifiableLocalizedValues_Toast) this.Toast).SetProvider(newProvider);
        await ((NotifiableLocalizedValues_SideBarSettings) this.SideBarSettings).SetProvider(newProvider);
        await ((NotifiableLocalizedValues_Settings) this.Settings).SetProvider(newProvider);
        await ((NotifiableLocalizedValues_School) this.School).SetProvider(newProvider);
        await ((NotifiableLocalizedValues_ProcessManager) this.ProcessManager).SetProvider(newProvider);
        await ((NotifiableLocalizedValues_MiniApp) this.MiniApp).SetProvider(newProvider);
        await ((NotifiableLocalizedValues_LocalApp) this.LocalApp).SetProvider(newProvider);
        await ((NotifiableLocalizedValues_Handy) this.Handy).SetProvider(newProvider);
        await ((NotifiableLocalizedValues_EO) this.EO).SetProvider(newProvider);
        await ((NotifiableLocalizedValues_DesktopFiles) this.DesktopFiles).SetProvider(newProvider);
        await ((NotifiableLocalizedValues_Confirm) this.Confirm).SetProvider(newProvider);
        await ((NotifiableLocalizedValues_App) this.App).SetProvider(newProvider);
        await ((NotifiableLocalizedValues_AllApp) this.AllApp).SetProvider(newProvider);
        await ((NotifiableLocalizedValues_Activation) this.Activation).SetProvider(newProvider);
        await ((NotifiableLocalizedValues_Abroad) this.Abroad).SetProvider(newProvider);
        await ((NotifiableLocalizedValues_Common) this.Common).SetProvider(newProvider);
        await ((NotifiableLocalizedValues_QrLogin) this.QrLogin).SetProvider(newProvider);
    }
   /// <summary>
   /// Each group object is created once and kept; switching language changes what its properties
   /// return, never which object is returned, so a binding to Lang.Toast stays valid.
   /// </summary>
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
#pragma warning disable CS0067
    /// <inheritdoc />
    public event PropertyChangedEventHandler PropertyChanged;
#pragma warning restore CS0067
    /// <summary>
    /// Returns only the root path; the language tag shows through the debugger display instead.
    /// </summary>
    public override string ToString() => "Lang.";
}
