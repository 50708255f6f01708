/*
 * Groups the SideBarSettings texts into two nested objects, Desktop and Activete. Both are built
 * over the same provider as this object and kept for its whole lifetime. SetProvider records the
 * new provider and hands it to each nested object in turn, and each nested object raises the
 * change events for its own texts.
 */
#nullable disable

namespace dotnetCampus.Localizations;

using global::System;
using global::System.ComponentModel;
using global::System.Diagnostics;
using global::System.Threading.Tasks;

/// <summary>
/// 包含本地化文本 <c>Lang.SideBarSettings.*</c> 的可更改类型。
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.SideBarSettings.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class NotifiableLocalizedValues_SideBarSettings: ILocalizedValues_SideBarSettings, INotifyPropertyChanged
{
    public NotifiableLocalizedValues_SideBarSettings(ILocalizedStringProvider provider)
    {
        this.LocalizedStringProvider = provider;
        // The properties are typed as interfaces but always hold these concrete classes, which is
        // what lets SetProvider cast them back to reach their internal SetProvider.
        this.Desktop = new NotifiableLocalizedValues_SideBarSettings_Desktop(provider);
        this.Activete = new NotifiableLocalizedValues_SideBarSettings_Activete(provider);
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
        if (newProvider is null)
        {
            throw new ArgumentNullException(nameof(newProvider));
        }

        if (ReferenceEquals(this.LocalizedStringProvider, newProvider))
        {
            return;
        }

        // Desktop switches first and Activete second, each awaited before the next; Desktop and
        // Activete stay the same objects, so no event is raised for them here.
        this.LocalizedStringProvider = newProvider;
        await ((NotifiableLocalizedValues_SideBarSettings_Desktop) this.Desktop).SetProvider(newProvider);
        await ((NotifiableLocalizedValues_SideBarSettings_Activete) this.Activete).SetProvider(newProvider);
    }
   public ILocalizedValues_SideBarSettings_Desktop Desktop { get; }
   public ILocalizedValues_SideBarSettings_Activete Activete { get; }
#pragma warning disable CS0067
    /// <inheritdoc />
    public event PropertyChangedEventHandler PropertyChanged;
#pragma warning restore CS0067
    public override string ToString() => "Lang.SideBarSettings.";
}
