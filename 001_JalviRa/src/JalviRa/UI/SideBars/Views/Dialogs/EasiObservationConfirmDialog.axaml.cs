/*
 * Shows a confirmation window with up to two buttons and records which one was chosen before
 * closing, so the caller can read ClickNormal or ClickEmphasis afterwards. On load the window
 * places itself near the bottom-right of its screen. If a positive countdown was given, a
 * one-second timer lowers CountDown and, on reaching zero, sets ClickEmphasis and closes as if the
 * emphatic button were clicked.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Threading;
using DotNetCampus.Logging;
using JalviRa.UI.Utils;

namespace JalviRa.UI.SideBars.Views.Dialogs;

public partial class EasiObservationConfirmDialog : Window
{
    public bool ClickNormal { get; private set; }

    public bool ClickEmphasis { get; private set; }

    public int CountDown
    {
        get => GetValue(CountDownProperty);
        set => SetValue(CountDownProperty, value);
    }

    public static readonly StyledProperty<int> CountDownProperty =
        AvaloniaProperty.Register<EasiObservationConfirmDialog, int>(nameof(CountDown));

    /// <summary>
    /// Set to true on the emphatic button only when a countdown starts.
    /// </summary>
    public static readonly AttachedProperty<bool> ShowCountDownProperty
        = AvaloniaProperty.RegisterAttached<EasiObservationConfirmDialog, Button, bool>(
            "ShowCountDown");

    private DispatcherTimer? _timer;

    public static void SetShowCountDown(Button obj, bool value)
    {
        obj.SetValue(ShowCountDownProperty, value);
    }

    public static bool GetShowCountDown(Button obj)
    {
        return obj.GetValue(ShowCountDownProperty);
    }

    public EasiObservationConfirmDialog()
    {
        InitializeComponent();
    }

    public EasiObservationConfirmDialog(string content, string normalTip, string emphaticTip, int countDown = 0)
        : this()
    {
        // Makes the window its own DataContext so bindings resolve against its properties such as
        // CountDown.
        this.DataContext = this;
        ContentTextBlock.Text = content;
        // A null or empty caption hides that button instead of showing it blank.
        if (string.IsNullOrEmpty(normalTip))
        {
            NormalButton.IsVisible = false;
        }
        else
        {
            NormalButton.Content = normalTip;
        }

        if (string.IsNullOrEmpty(emphaticTip))
        {
            EmphaticButton.IsVisible = false;
        }
        else
        {
            EmphaticButton.Content = emphaticTip;
        }

        CountDown = countDown;
        Loaded += OnLoaded;
    }

    private void OnLoaded(object? sender, RoutedEventArgs e)
    {
        var currentScreen = this.SafeGetScreen();
        var screenPosition = currentScreen.Bounds.Position;
        var px = currentScreen.Bounds.X;
        var py = currentScreen.Bounds.Y;
        var screenBoundsWidth = currentScreen.Bounds.Width;
        var screenBoundsHeight = currentScreen.Bounds.Height;
        var w = this.Bounds.Width;
        var h = this.Bounds.Height;
        // Screen bounds are in pixels and window size in scaled units, so the margins are scaled
        // too: screen X 0, width 1920, window width 300 and scaling 1.5 give x = 1920 - 324 * 1.5
        // = 1434.
        var x = px + screenBoundsWidth - (w + 24) * currentScreen.Scaling;
        var y = py + screenBoundsHeight - (h + 70) * currentScreen.Scaling;
        Log.Info(
            $"[EasiObservation] Show ConfirmDialog wxh:{w}x{h} p:{x}x{y} RenderScaling:{this.RenderScaling} screen.Scaling:{currentScreen.Scaling} screenPosition:{screenPosition.X},{screenPosition.Y}");
        Position = new PixelPoint((int)x, (int)y);
        // A countdown of zero or less starts no timer, so the dialog waits for a click.
        if (CountDown > 0)
        {
            EmphaticButton.SetValue(ShowCountDownProperty, true);
            _timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
            _timer.Tick += (_, _) =>
            {
                // A countdown of 3 closes the window after about three ticks.
                CountDown--;
                if (CountDown <= 0)
                {
                    _timer.Stop();
                    ClickEmphasis = true;
                    Close();
                }
            };
            _timer.Start();
        }
    }

    private void NormalButton_OnClick(object? sender, RoutedEventArgs e)
    {
        ClickNormal = true;
        // Stopping the timer keeps a later tick from also setting ClickEmphasis.
        _timer?.Stop();
        Close();
    }

    private void EmphaticButton_OnClick(object? sender, RoutedEventArgs e)
    {
        ClickEmphasis = true;
        _timer?.Stop();
        Close();
    }
}
