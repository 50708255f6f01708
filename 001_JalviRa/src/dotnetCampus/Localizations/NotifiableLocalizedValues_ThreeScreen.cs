/*
 * Holds six Lang.ThreeScreen texts, from Clone to BlackBoard, each read through a provider that
 * SetProvider can replace. Getters ask the current provider on every read and store nothing. After
 * a switch, one PropertyChanged goes out per property in declaration order, so every bound text
 * refreshes to the new language.
 */
#nullable disable

namespace dotnetCampus.Localizations;

using global::System;
using global::System.ComponentModel;
using global::System.Diagnostics;
using global::System.Text;
using global::System.Threading.Tasks;

/// <summary>
/// 包含本地化文本 <c>Lang.ThreeScreen.*</c> 的可更改类型。
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.ThreeScreen.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class NotifiableLocalizedValues_ThreeScreen: ILocalizedValues_ThreeScreen, INotifyPropertyChanged
{
    public NotifiableLocalizedValues_ThreeScreen(ILocalizedStringProvider provider)
    {
        this.LocalizedStringProvider = provider;
    }
    /// <summary>
    /// 获取提供本地化文本的提供程序。
    /// </summary>
    public ILocalizedStringProvider LocalizedStringProvider { get; private set; }
    /// <summary>
    /// Null throws and the instance already held returns at once; either way no event is raised and
    /// the provider is unchanged.
    /// </summary>
    internal async ValueTask SetProvider(ILocalizedStringProvider newProvider)
    {
        if (newProvider is null)
        {
            throw new ArgumentNullException(nameof(newProvider));
        }

        if (ReferenceEquals(this.LocalizedStringProvider, newProvider))
        {
            return;
        }

        this.LocalizedStringProvider = newProvider;
        // There is one event per property, six in all; a property left out of this list would keep
        // showing the old language in a binding until something else made it re-read.
        this.PropertyChanged?.Invoke(this, new(nameof(this.Clone)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.Extend)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.ScreenMode)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.Switcher)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.CrossScreenPlay)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.BlackBoard)));
    }
   /// <summary>
   /// The key is the group path plus the property name.
   /// </summary>
   public LocalizedString Clone => LocalizedStringProvider.Get("ThreeScreen.Clone");
   public LocalizedString Extend => LocalizedStringProvider.Get("ThreeScreen.Extend");
   public LocalizedString ScreenMode => LocalizedStringProvider.Get("ThreeScreen.ScreenMode");
   public LocalizedString Switcher => LocalizedStringProvider.Get("ThreeScreen.Switcher");
   public LocalizedString CrossScreenPlay => LocalizedStringProvider.Get("ThreeScreen.CrossScreenPlay");
   public LocalizedString BlackBoard => LocalizedStringProvider.Get("ThreeScreen.BlackBoard");
#pragma warning disable CS0067
    /// <inheritdoc />
    public event PropertyChangedEventHandler PropertyChanged;
#pragma warning restore CS0067
    public override string ToString() => "Lang.ThreeScreen.";
}
