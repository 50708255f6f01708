/*
 * Holds the Title, Reject and Accept texts of Lang.Settings.About.JoinUserExperiencePlan for a
 * replaceable provider. The About group creates it with its provider and calls SetProvider on it
 * before the exit-plan group, after which the three texts are announced as changed.
 */
#nullable disable

namespace dotnetCampus.Localizations;

using global::System;
using global::System.ComponentModel;
using global::System.Diagnostics;
using global::System.Threading.Tasks;

/// <summary>
/// 包含本地化文本 <c>Lang.Settings.About.JoinUserExperiencePlan.*</c> 的可更改类型。
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.Settings.About.JoinUserExperiencePlan.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class NotifiableLocalizedValues_Settings_About_JoinUserExperiencePlan: ILocalizedValues_Settings_About_JoinUserExperiencePlan, INotifyPropertyChanged
{
    public NotifiableLocalizedValues_Settings_About_JoinUserExperiencePlan(ILocalizedStringProvider provider)
    {
        this.LocalizedStringProvider = provider;
    }
    /// <summary>
    /// 获取提供本地化文本的提供程序。
    /// </summary>
    public ILocalizedStringProvider LocalizedStringProvider { get; private set; }
    /// <summary>
    /// Synchronous in practice: nothing is awaited, so the About group's await on it resumes at
    /// once.
    /// </summary>
    internal async ValueTask SetProvider(ILocalizedStringProvider newProvider)
    {
        if (newProvider is null)
        {
            throw new ArgumentNullException(nameof(newProvider));
        }

        // Providers are compared by reference, not by language tag.
        if (ReferenceEquals(this.LocalizedStringProvider, newProvider))
        {
            return;
        }

        // Stored before the events, so handlers re-reading Title, Reject or Accept get the new
        // provider's text.
        this.LocalizedStringProvider = newProvider;
        this.PropertyChanged?.Invoke(this, new(nameof(this.Title)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.Reject)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.Accept)));
    }
   /// <summary>
   /// Keys carry the full path, for example "Settings.About.JoinUserExperiencePlan." + "Title", and
   /// are read through Get0 on every access.
   /// </summary>
   public LocalizedString Title => LocalizedStringProvider.Get0("Settings.About.JoinUserExperiencePlan.Title");
   public LocalizedString Reject => LocalizedStringProvider.Get0("Settings.About.JoinUserExperiencePlan.Reject");
   public LocalizedString Accept => LocalizedStringProvider.Get0("Settings.About.JoinUserExperiencePlan.Accept");
#pragma warning disable CS0067
    /// <inheritdoc />
    public event PropertyChangedEventHandler PropertyChanged;
#pragma warning restore CS0067
    public override string ToString() => "Lang.Settings.About.JoinUserExperiencePlan.";
}
