/*
 * Shows a QR-code login popup beside a screen edge, closing it when focus leaves or after login
 * succeeds. On load the window measures itself, docks against the left or right edge, centers
 * vertically, then starts loading the QR code. After login, the success panel is shown while user
 * info updates, and the window closes a second later.
 */
using System;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using DotNetCampus.Logging;
using JalviRa.UI.SideBars.ViewModels;
using JalviRa.UI.Utils;

namespace JalviRa.UI.SideBars.Views.Dialogs;

public partial class QrLoginWindow : Window
{
	public QrLoginWindow(PositionInfo info)
	{
		_info = info;
		InitializeComponent();
		DataContext = _viewModel;
		_viewModel.Logined                         += ViewModelOnLogined;
		Loaded                                     += OnLoaded;
		Deactivated                                += OnDeactivated;
	}

	private readonly PositionInfo               _info;
	private readonly QrLoginWindowViewModel _viewModel = new();

	private void OnDeactivated(object? sender, EventArgs e)
	{
		Deactivated -= OnDeactivated;
		Close();
	}

	private void OnLoaded(object? sender, RoutedEventArgs e)
	{
		Loaded -= OnLoaded;
		var actualScreen = _info.Screen ?? this.SafeGetScreen();
		Log.Info($"info.Screen {_info.Screen?.Bounds.Width}x{_info.Screen?.Bounds.Height} {_info.Screen?.Scaling}, " +
		         $"actualScreen {actualScreen.Bounds.Width}x{actualScreen.Bounds.Height} {actualScreen.Scaling}");
		UpdateLayout();
		// Bounds are device-independent units, while Position and screen Bounds are physical
		// pixels, so sizes are scaled; e.g. width 300 at scaling 1.5 becomes 450 pixels.
		var w = Bounds.Width  * actualScreen.Scaling;
		var h = Bounds.Height * actualScreen.Scaling;
		var x = _info.IsRight
			? actualScreen.Bounds.Right - w - _info.OffsetX * actualScreen.Scaling
			: actualScreen.Bounds.X + _info.OffsetX * actualScreen.Scaling;
		var y = actualScreen.Bounds.Y + (actualScreen.Bounds.Height - h) / 2;
		Position = new PixelPoint((int) x, (int) y);

		// 加载二维码
		_viewModel.LoadQrCodeAsync();
	}

	private async void ViewModelOnLogined(object? sender, EventArgs e)
	{
		_viewModel.Logined -= ViewModelOnLogined;
		_viewModel.Dispose();
		// Unhooked so a focus change during the success display and one-second delay cannot close
		// the window early.
		Deactivated -= OnDeactivated;
		LoginedBorder.IsVisible = true;
		await _viewModel.UpdateUserInfoAsync();
		await Task.Delay(1000);
		Close();
	}

    private void RefreshQrButton_OnClick(object? sender, RoutedEventArgs e)
    {
        _viewModel.LoadQrCodeAsync();
    }

    private void RootLayout_OnUpdateClientSize(Size size)
    {
        ClientSize = size;
        Width = size.Width;
        Height = size.Height;
    }
}
