/*
 * Holds the nine Lang.QrLogin.QrPanel texts for a replaceable provider. It reads the same keys as
 * the immutable QrPanel group but adds SetProvider and PropertyChanged, so a bound view can follow
 * a language switch. SetProvider swaps the provider and then names each text in a changed event.
 * Each property fetches from the current provider when it is re-read.
 */
#nullable disable

namespace dotnetCampus.Localizations;

using global::System;
using global::System.ComponentModel;
using global::System.Diagnostics;
using global::System.Threading.Tasks;

/// <summary>
/// 包含本地化文本 <c>Lang.QrLogin.QrPanel.*</c> 的可更改类型。
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.QrLogin.QrPanel.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class NotifiableLocalizedValues_QrLogin_QrPanel: ILocalizedValues_QrLogin_QrPanel, INotifyPropertyChanged
{
    public NotifiableLocalizedValues_QrLogin_QrPanel(ILocalizedStringProvider provider)
    {
        this.LocalizedStringProvider = provider;
    }
    /// <summary>
    /// 获取提供本地化文本的提供程序。
    /// </summary>
    public ILocalizedStringProvider LocalizedStringProvider { get; private set; }
    /// <summary>
    /// Runs to completion synchronously because it awaits nothing. The null check and the
    /// same-instance check both leave the provider and all nine texts untouched.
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

        // Each text needs its own event. A text property added below without a matching line here
        // keeps showing the old language after a switch.
        this.LocalizedStringProvider = newProvider;
        this.PropertyChanged?.Invoke(this, new(nameof(this.Title)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.Description)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.ExpiredDescription)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.ScannedDescription)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.CancelledDescription)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.RefreshButton)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.ConfirmDescription)));
        this.PropertyChanged?.Invoke(this, new(nameof(this.CancelButton)));
        // The events go out in this order, one per text. If a handler throws, the texts after it
        // are not announced, although the provider has already changed.
        this.PropertyChanged?.Invoke(this, new(nameof(this.LoginedButton)));
    }
   public LocalizedString Title => LocalizedStringProvider.Get("QrLogin.QrPanel.Title");
   public LocalizedString Description => LocalizedStringProvider.Get("QrLogin.QrPanel.Description");
   public LocalizedString ExpiredDescription => LocalizedStringProvider.Get("QrLogin.QrPanel.ExpiredDescription");
   public LocalizedString ScannedDescription => LocalizedStringProvider.Get("QrLogin.QrPanel.ScannedDescription");
   public LocalizedString CancelledDescription => LocalizedStringProvider.Get("QrLogin.QrPanel.CancelledDescription");
   public LocalizedString RefreshButton => LocalizedStringProvider.Get("QrLogin.QrPanel.RefreshButton");
   public LocalizedString ConfirmDescription => LocalizedStringProvider.Get("QrLogin.QrPanel.ConfirmDescription");
   public LocalizedString CancelButton => LocalizedStringProvider.Get("QrLogin.QrPanel.CancelButton");
   public LocalizedString LoginedButton => LocalizedStringProvider.Get("QrLogin.QrPanel.LoginedButton");
#pragma warning disable CS0067
    /// <inheritdoc />
    public event PropertyChangedEventHandler PropertyChanged;
#pragma warning restore CS0067
    public override string ToString() => "Lang.QrLogin.QrPanel.";
}
