/*
 * One row of the Wi-Fi list: an SSID and a signal reading fixed at creation, plus password and
 * connection flags that raise change notifications because the owning view model changes them in
 * place.
 */
using ReactiveUI;

namespace JalviRa.UI.Settings.ViewModels;

public class WifiItemViewModel : ViewModelBase
{
    public WifiItemViewModel(string name, ReactiveCommand<WifiItemViewModel, System.Reactive.Unit> connectCommand)
    {
        Name = name;
        ConnectCommand = connectCommand;
    }

    public string Name { get; }

    public double SignalQualityFloat64
    {
        get => _signalQualityFloat64;
        init
        {
            // The level is derived here with strict bounds: 76 gives 3, 75 gives 2, 30 gives 1, 25
            // gives 0. An explicit SignalQualityLevel placed later in the same initializer would
            // overwrite it.
            SignalQualityLevel = value switch
            {
                > 75 => 3,
                > 50 => 2,
                > 25 => 1,
                _ => 0,
            };
            _signalQualityFloat64 = value;
        }
    }

    public int SignalQualityLevel { get; init; } = 0;

    public bool HasPassword
    {
        get => _hasPassword;
        set => this.RaiseAndSetIfChanged(ref _hasPassword, value);
    }

    public bool IsConnected
    {
        get => _isConnected;
        set => this.RaiseAndSetIfChanged(ref _isConnected, value);
    }

    public bool IsConnecting
    {
        get => _isConnecting;
        set => this.RaiseAndSetIfChanged(ref _isConnecting, value);
    }

    /// <summary>
    /// The owning view model's command, shared by every item.
    /// </summary>
    public ReactiveCommand<WifiItemViewModel, System.Reactive.Unit> ConnectCommand { get; }

    private readonly double _signalQualityFloat64;
    private bool _hasPassword;
    private bool _isConnected;
    private bool _isConnecting;
}
