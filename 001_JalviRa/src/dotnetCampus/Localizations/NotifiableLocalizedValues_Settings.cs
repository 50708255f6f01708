/*
 * Holds the Lang.Settings Title and owns eight nested groups, Update through About, all built on
 * the provider given to the constructor. SetProvider keeps the whole tree on one provider. It
 * stores the new provider, announces Title, then awaits each nested group's SetProvider one after
 * another. Each nested group announces its own texts and passes the provider further down; About,
 * for example, switches its two plan groups. Readers get nested texts through the get-only group
 * properties, which never change after construction.
 */
#nullable disable

namespace dotnetCampus.Localizations;

using global::System;
using global::System.ComponentModel;
using global::System.Diagnostics;
using global::System.Threading.Tasks;

/// <summary>
/// 包含本地化文本 <c>Lang.Settings.*</c> 的可更改类型。
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.Settings.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class NotifiableLocalizedValues_Settings: ILocalizedValues_Settings, INotifyPropertyChanged
{
    public NotifiableLocalizedValues_Settings(ILocalizedStringProvider provider)
    {
        this.LocalizedStringProvider = provider;
        this.Update = new NotifiableLocalizedValues_Settings_Update(provider);
        this.Tools = new NotifiableLocalizedValues_Settings_Tools(provider);
        this.Startup = new NotifiableLocalizedValues_Settings_Startup(provider);
        this.Menu = new NotifiableLocalizedValues_Settings_Menu(provider);
        this.DisplayMode = new NotifiableLocalizedValues_Settings_DisplayMode(provider);
        this.BottomBar = new NotifiableLocalizedValues_Settings_BottomBar(provider);
        this.Apps = new NotifiableLocalizedValues_Settings_Apps(provider);
        this.About = new NotifiableLocalizedValues_Settings_About(provider);
    }
    /// <summary>
    /// 获取提供本地化文本的提供程序。
    /// </summary>
    public ILocalizedStringProvider LocalizedStringProvider { get; private set; }
    /// <summary>
    /// The texts of this group are announced first, then each nested group switches and announces
    /// its own.
    /// </summary>
    internal async ValueTask SetProvider(ILocalizedStringProvider newProvider)
    {
        // On null the method ends here with the exception in the returned ValueTask, and no group
        // in the tree is touched.
        if (newProvider is null)
        {
            throw new ArgumentNullException(nameof(newProvider));
        }

        // The nested groups always hold the same provider as this one, so skipping them when this
        // provider is unchanged leaves nothing out of step.
        if (ReferenceEquals(this.LocalizedStringProvider, newProvider))
        {
            return;
        }

        this.LocalizedStringProvider = newProvider;
        this.PropertyChanged?.Invoke(this, new(nameof(this.Title)));
        // The casts rely on the constructor having made these concrete types. The groups switch in
        // this order, Update first and About last, and each finishes its events before the next
        // begins.
        await ((NotifiableLocalizedValues_Settings_Update) this.Update).SetProvider(newProvider);
        await ((NotifiableLocalizedValues_Settings_Tools) this.Tools).SetProvider(newProvider);
        await ((NotifiableLocalizedValues_Settings_Startup) this.Startup).SetProvider(newProvider);
        await ((NotifiableLocalizedValues_Settings_Menu) this.Menu).SetProvider(newProvider);
        await ((NotifiableLocalizedValues_Settings_DisplayMode) this.DisplayMode).SetProvider(newProvider);
        await ((NotifiableLocalizedValues_Settings_BottomBar) this.BottomBar).SetProvider(newProvider);
        await ((NotifiableLocalizedValues_Settings_Apps) this.Apps).SetProvider(newProvider);
        await ((NotifiableLocalizedValues_Settings_About) this.About).SetProvider(newProvider);
    }
   /// <summary>
   /// Title uses Get0, as do the texts of the Settings groups shown.
   /// </summary>
   public LocalizedString Title => LocalizedStringProvider.Get0("Settings.Title");
   public ILocalizedValues_Settings_Update Update { get; }
   public ILocalizedValues_Settings_Tools Tools { get; }
   public ILocalizedValues_Settings_Startup Startup { get; }
   public ILocalizedValues_Settings_Menu Menu { get; }
   public ILocalizedValues_Settings_DisplayMode DisplayMode { get; }
   public ILocalizedValues_Settings_BottomBar BottomBar { get; }
   public ILocalizedValues_Settings_Apps Apps { get; }
   public ILocalizedValues_Settings_About About { get; }
#pragma warning disable CS0067
    /// <inheritdoc />
    public event PropertyChangedEventHandler PropertyChanged;
#pragma warning restore CS0067
    public override string ToString() => "Lang.Settings.";
}
