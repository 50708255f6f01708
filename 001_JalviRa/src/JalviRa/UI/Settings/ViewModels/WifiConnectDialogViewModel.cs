/*
 * Holds the network name and the password typed into the Wi-Fi connect dialog, reports whether the
 * password has at least eight characters (so "1234567" fails and "12345678" passes), and shows
 * sample values in the designer.
 */
using Avalonia.Controls;
using ReactiveUI;


namespace JalviRa.UI.Settings.ViewModels;

/// <summary>
/// 连接 Wi-Fi 的窗口
/// </summary>
public class WifiConnectDialogViewModel : ViewModelBase
{
    public string Name { get; init; } = "";

    private string _password = string.Empty;
    /// <summary>
    /// 密码。
    /// </summary>
    public string Password
    {
        get => _password;
        set => this.RaiseAndSetIfChanged(ref _password, value);
    }

    private bool _showPassword;
    /// <summary>
    /// 是否显示密码。
    /// </summary>
    public bool ShowPassword
    {
        get => _showPassword;
        set => this.RaiseAndSetIfChanged(ref _showPassword, value);
    }

    /// <summary>
    /// 构造方法
    /// </summary>
    public WifiConnectDialogViewModel()
    {
        // Sample values appear only in the designer; at runtime both fields start empty.
        if (Design.IsDesignMode)
        {
            Name = "MyWifi";
            Password = "12345678";
        }

        // IsPasswordValid is computed and has no setter, so it gets its own change notice whenever
        // Password changes. Without this, bindings to it would not update.
        PropertyChanged += (sender, args) =>
        {
            if (sender is not WifiConnectDialogViewModel viewModel) return;
            if (args.PropertyName == nameof(Password))
            {
                viewModel.RaisePropertyChanged(nameof(IsPasswordValid));
            }
        };
    }
    /// <summary>
    /// 只读属性，密码是否有效
    /// </summary>
    public bool IsPasswordValid => !string.IsNullOrEmpty(Password) && Password.Length >= 8;
}
