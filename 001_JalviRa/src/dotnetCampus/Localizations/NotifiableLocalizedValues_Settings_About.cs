/*
 * Holds the six Lang.Settings.About texts and owns the JoinUserExperiencePlan and
 * ExitUserExperiencePlan groups, all on one provider. The Settings group creates it and, on a
 * language switch, calls its SetProvider last among its nested groups. That call replaces the
 * provider, announces all six texts, then passes the provider down to the join group and then the
 * exit group. Each text asks the current provider through Get0 on every read.
 */
#nullable disable

namespace dotnetCampus.Localizations;

using global::System;
using global::System.ComponentModel;
using global::System.Diagnostics;
using global::System.Threading.Tasks;

/// <summary>
/// 包含本地化文本 <c>Lang.Settings.About.*</c> 的可更改类型。
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.Settings.About.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class NotifiableLocalizedValues_Settings_About: ILocalizedValues_Settings_About, INotifyPropertyChanged
{
    public NotifiableLocalizedValues_Settings_About(ILocalizedStringProvider provider)
    {
        this.LocalizedStringProvider = provider;
        // Both plan groups get this same provider, which the same-instance check in SetProvider
        // depends on.
        this.JoinUserExperiencePlan = new NotifiableLocalizedValues_Settings_About_JoinUserExperiencePlan(provider);
        this.ExitUserExperiencePlan = new NotifiableLocalizedValues_Settings_About_ExitUserExperiencePlan(provider);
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

        // When the provider is unchanged, neither plan group is visited.
        if (ReferenceEquals(this.LocalizedStringProvider, newProvider))
        {
            return;
        }

        this.LocalizedStringProvider = newProvider;
        // These six events must cover every text property. They run from UserExperiencePlanTip2
        // first to Feedback last, and a throwing handler stops the rest, including the plan
        // groups.
        this.PropertyChanged?.Invoke(this, new(nameof(this.UserExperiencePlanTip2)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.UserExperiencePlanTip)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.UserExperiencePlan)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.TermsOfService)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.PrivacyPolicy)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.Feedback)));
        // The join group finishes switching before the exit group starts. The casts succeed only
        // while the constructor keeps creating these concrete types.
        await ((NotifiableLocalizedValues_Settings_About_JoinUserExperiencePlan) this.JoinUserExperiencePlan).SetProvider(newProvider);
        await ((NotifiableLocalizedValues_Settings_About_ExitUserExperiencePlan) this.ExitUserExperiencePlan).SetProvider(newProvider);
    }
   /// <summary>
   /// Each key is "Settings.About." + the property name, for example
   /// "Settings.About.UserExperiencePlanTip2".
   /// </summary>
   public LocalizedString UserExperiencePlanTip2 => LocalizedStringProvider.Get0("Settings.About.UserExperiencePlanTip2");
   public LocalizedString UserExperiencePlanTip => LocalizedStringProvider.Get0("Settings.About.UserExperiencePlanTip");
   public LocalizedString UserExperiencePlan => LocalizedStringProvider.Get0("Settings.About.UserExperiencePlan");
   public LocalizedString TermsOfService => LocalizedStringProvider.Get0("Settings.About.TermsOfService");
   public LocalizedString PrivacyPolicy => LocalizedStringProvider.Get0("Settings.About.PrivacyPolicy");
   public LocalizedString Feedback => LocalizedStringProvider.Get0("Settings.About.Feedback");
   public ILocalizedValues_Settings_About_JoinUserExperiencePlan JoinUserExperiencePlan { get; }
   public ILocalizedValues_Settings_About_ExitUserExperiencePlan ExitUserExperiencePlan { get; }
#pragma warning disable CS0067
    /// <inheritdoc />
    public event PropertyChangedEventHandler PropertyChanged;
#pragma warning restore CS0067
    public override string ToString() => "Lang.Settings.About.";
}
