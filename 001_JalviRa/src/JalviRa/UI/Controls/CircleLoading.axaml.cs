/*
 * Spins an image while the control is active. Setting IsActive to true starts one shared animation
 * on the LoadingImage element. The animation repeats forever, turning the element's
 * RotateTransform.AngleProperty from 0 to 360 degrees each second. A new cancellation source is
 * kept in _animationCts for each run. Setting IsActive to false cancels and disposes that source,
 * which ends the run. The task returned by RunAsync is passed to IgnoreExceptions and is not
 * awaited.
 */
using System;
using System.Threading;
using Avalonia;
using Avalonia.Animation;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Styling;
using JalviRa.Utils;

namespace JalviRa.UI.Controls;

public partial class CircleLoading : UserControl
{
    public static readonly StyledProperty<Bitmap?> ImageProperty =
        AvaloniaProperty.Register<CircleLoading, Bitmap?>(nameof(Image));

    public static readonly StyledProperty<bool> IsActiveProperty =
        AvaloniaProperty.Register<CircleLoading, bool>(nameof(IsActive));

    public CircleLoading()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Holds the token source of the running animation, or null when none is running.
    /// OnPropertyChanged creates it when IsActive turns true and cancels and clears it when
    /// IsActive turns false.
    /// </summary>
    private CancellationTokenSource? _animationCts;

    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs e)
    {
        base.OnPropertyChanged(e);

        if (e.Property == IsActiveProperty)
        {
            if (e.NewValue is true)
            {
                CancellationTokenSource cts = new();
                // Because IterationCount is Infinite, this run only ends when cts is cancelled.
                Animation.RunAsync(LoadingImage, cts.Token).IgnoreExceptions();
                _animationCts = cts;
            }
            else
            {
                // Cancelling first stops the running animation, and only then is the source
                // disposed. The null-conditional calls make turning off a control that never
                // started a no-op.
                _animationCts?.Cancel();
                _animationCts?.Dispose();
                _animationCts = null;
            }
        }
    }

    public Bitmap? Image
    {
        get => GetValue(ImageProperty);
        set => SetValue(ImageProperty, value);
    }

    public bool IsActive
    {
        get => GetValue(IsActiveProperty);
        set => SetValue(IsActiveProperty, value);
    }

    // ReSharper disable once InconsistentNaming
    private static readonly Animation Animation = new()
    {
        Duration = TimeSpan.FromSeconds(1),
        IterationCount = IterationCount.Infinite,
        Children =
        {
            new KeyFrame()
            {
                // Cues are fractions of Duration, so 0 and 1 map to 0 s and 1 s, giving one full
                // 360-degree turn per second.
                Cue = new Cue(0d),
                Setters = { new Setter { Property = RotateTransform.AngleProperty, Value = 0.0 } }
            },
            new KeyFrame()
            {
                Cue = new Cue(1d),
                Setters = { new Setter { Property = RotateTransform.AngleProperty, Value = 360.0 } }
            },
        }
    };
}
