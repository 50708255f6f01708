#nullable disable

namespace dotnetCampus.Localizations;

using global::System;
using global::System.ComponentModel;
using global::System.Diagnostics;
using global::System.Threading.Tasks;

/// <summary>
/// 包含本地化文本 <c>Lang.QrLogin.*</c> 的可更改类型。
/// </summary>
[DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang.QrLogin.???")]
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class NotifiableLocalizedValues_QrLogin: ILocalizedValues_QrLogin, INotifyPropertyChanged
{
    public NotifiableLocalizedValues_QrLogin(ILocalizedStringProvider provider)
    {
        this.LocalizedStringProvider = provider;
        this.QrPanel = new NotifiableLocalizedValues_QrLogin_QrPanel(provider);
    }
    /// <summary>
    /// 获取提供本地化文本的提供程序。
    /// </summary>
    public ILocalizedStringProvider LocalizedStringProvider { get; private set; }
    /// <summary>
    /// This group has no texts of its own; the nested group switches and announces its own.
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
        await ((NotifiableLocalizedValues_QrLogin_QrPanel) this.QrPanel).SetProvider(newProvider);
    }
   /// <summary>
   /// Set only in the constructor, always to NotifiableLocalizedValues_QrLogin_QrPanel, which the
   /// cast in SetProvider relies on.
   /// </summary>
   public ILocalizedValues_QrLogin_QrPanel QrPanel { get; }
#pragma warning disable CS0067
    /// <inheritdoc />
    public event PropertyChangedEventHandler PropertyChanged;
#pragma warning restore CS0067
    public override string ToString() => "Lang.QrLogin.";
}
