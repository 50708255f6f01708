/*
 * Draws a spinning arc as a loading indicator. A conic-gradient pen and an arc geometry are cached
 * and rebuilt only when the colors or SweepAngle change. Both are laid out in a fixed 10-unit box
 * centered on the origin. Render scales that box to the control, rotates it by Angle and centers
 * it. One shared animation drives Angle from 0 to 360 each second. It starts whenever
 * IsInVisualTreeAndVisible turns true and is cancelled when it turns false; attach, detach and
 * IsVisible changes keep that flag current.
 */
using Avalonia;
using Avalonia.Animation;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;
using JalviRa.Utils;
using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading;

namespace JalviRa.UI.Controls;

public class GeometryCircleLoading : Control
{
    /// <summary>
    /// The default start color is opaque gray and the default end color is fully transparent, so
    /// the stroke fades between them around the circle.
    /// </summary>
    public static readonly StyledProperty<Color> StartColorProperty =
        AvaloniaProperty.Register<GeometryCircleLoading, Color>("StartColor", Color.FromArgb(255, 127, 127, 127));

    public static readonly StyledProperty<Color> EndColorProperty =
        AvaloniaProperty.Register<GeometryCircleLoading, Color>("EndColor", Color.FromArgb(0, 192, 192, 192));

    public static readonly StyledProperty<double> AngleProperty =
        AvaloniaProperty.Register<GeometryCircleLoading, double>("Angle");

    /// <summary>
    /// Values outside 0..320 fail validation and are also clamped by coerce, so at least a 40° gap
    /// stays in the ring; the default is 300.
    /// </summary>
    public static readonly StyledProperty<double> SweepAngleProperty =
        AvaloniaProperty.Register<GeometryCircleLoading, double>("SweepAngle", 300,
                                                                 validate: d => d is >= 0 and <= 320,
                                                                 coerce: (_, v) => Math.Clamp(v, 0, 320));

    /// <summary>
    /// A direct property, so each change reaches OnPropertyChanged, which starts or cancels the
    /// Angle animation.
    /// </summary>
    public static readonly DirectProperty<GeometryCircleLoading, bool> IsInVisualTreeAndVisibleProperty =
        AvaloniaProperty.RegisterDirect<GeometryCircleLoading, bool>(nameof(IsInVisualTreeAndVisible), o =>
                                                                              o.IsInVisualTreeAndVisible,
                                                                          (o, v) => o.IsInVisualTreeAndVisible = v);

    private bool _isInVisualTreeAndVisible;

    public bool IsInVisualTreeAndVisible
    {
        get => _isInVisualTreeAndVisible;
        set => SetAndRaise(IsInVisualTreeAndVisibleProperty, ref _isInVisualTreeAndVisible, value);
    }

    /// <summary>
    /// Static and shared by all instances; each RunAsync call plays it on the control passed in,
    /// with that control's own cancellation token.
    /// </summary>
    private static readonly Animation Animation = new Animation
    {
        Duration = TimeSpan.FromSeconds(1),
        IterationCount = IterationCount.Infinite,
        Children =
        {
            new KeyFrame
            {
                Cue = new Cue(0),
                Setters = { new Setter(AngleProperty, 0.0) }
            },
            new KeyFrame
            {
                Cue = new Cue(1),
                Setters = { new Setter(AngleProperty, 360.0) }
            },
        }
    };

    private ImmutablePen _pen;

    private StreamGeometry _geometry;

    public Color StartColor
    {
        get => GetValue(StartColorProperty);
        set => SetValue(StartColorProperty, value);
    }

    public Color EndColor
    {
        get => GetValue(EndColorProperty);
        set => SetValue(EndColorProperty, value);
    }

    public double Angle
    {
        get => GetValue(AngleProperty);
        set => SetValue(AngleProperty, value);
    }

    public double SweepAngle
    {
        get => GetValue(SweepAngleProperty);
        set => SetValue(SweepAngleProperty, value);
    }

    private const double DefaultRadius = 5;
    private const double DefaultThickness = 2;

    static GeometryCircleLoading()
    {
        AffectsRender<GeometryCircleLoading>(StartColorProperty, EndColorProperty, AngleProperty,
            SweepAngleProperty);
    }

    /// <summary>
    /// Pen and geometry are built here from the default values, so Render has them even when no
    /// color or sweep property is ever set.
    /// </summary>
    public GeometryCircleLoading()
    {
        _pen = GeneratePen(StartColor, EndColor);
        _geometry = GenerateGeometry(SweepAngle);
    }

    public override void Render(DrawingContext context)
    {
        // The geometry fits a 10-unit box, so scale fits it to the shorter side: bounds 40x30 give
        // scale 3, a 12-unit arc radius and a 6-unit stroke. Scaling and rotating happen about the
        // origin, which is the arc's center. The translation then moves that center to the middle
        // of the bounds.
        var scale = Math.Min(Bounds.Width, Bounds.Height) / (DefaultRadius * 2);
        var matrix = Matrix.CreateScale(scale, scale)
                           .Append(Matrix.CreateRotation(Angle * (Math.PI / 180)))
                           .Append(Matrix.CreateTranslation(Bounds.Width / 2, Bounds.Height / 2));

        using (context.PushTransform(matrix))
        {
            context.DrawGeometry(null, _pen, _geometry);
        }
    }

    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
    {
        base.OnPropertyChanged(change);

        if (change.Property == StartColorProperty || change.Property == EndColorProperty)
        {
            _pen = GeneratePen(StartColor, EndColor);
        }
        else if (change.Property == SweepAngleProperty)
        {
            _geometry = GenerateGeometry(SweepAngle);
        }
        else if (change.Property == IsVisibleProperty)
        {
            IsInVisualTreeAndVisible = IsVisible && VisualRoot != null;
        }
        else if (change.Property == IsInVisualTreeAndVisibleProperty)
        {
            if (change.NewValue is bool and true)
            {
                // Any earlier run is cancelled before a new one starts, so it does not keep
                // driving Angle alongside the new run.
                _animationCts?.Cancel();
                var cts = new CancellationTokenSource();
                Animation.RunAsync(this, cts.Token).IgnoreExceptions();
                _animationCts = cts;
            }
            else
            {
                _animationCts?.Cancel();
                _animationCts?.Dispose();
                _animationCts = null;
            }
        }
    }

    /// <summary>
    /// The conic brush is centered, going from endColor at offset 0 to startColor at offset 1, so
    /// the color shifts with angle around the circle; the stroke is 2 units with round caps.
    /// </summary>
    private static ImmutablePen GeneratePen(Color startColor, Color endColor) =>
        new(new ImmutableConicGradientBrush(
                [
                    new ImmutableGradientStop(0, endColor),
                    new ImmutableGradientStop(1, startColor),
                ],
                1,
                null, null, default, RelativePoint.Center, 0),
            DefaultThickness, null, PenLineCap.Round, PenLineJoin.Miter, 10);

    private static StreamGeometry GenerateGeometry(double sweepAngle)
    {
        var geometry = new StreamGeometry();

        // Endpoints lie symmetric about the downward axis (y grows downward). Sweep 300 puts the
        // start at -60° (upper right) and the end at 240° (upper left), leaving a 60° gap centered
        // at the top before rotation.
        var (startY, startX) = Math.SinCos((180 - sweepAngle) / 2 * (Math.PI / 180));
        var (endY, endX) = Math.SinCos((180 + sweepAngle) / 2 * (Math.PI / 180));

        // A radius of 4 keeps the 2-unit stroke within radius 5, inside the 10-unit box that
        // Render scales.
        var radius = DefaultRadius - DefaultThickness / 2;

        using (var context = geometry.Open())
        {
            context.BeginFigure(new Point(radius * startX, radius * startY), false);
            // Two arcs join the same endpoints. The large-arc flag picks the longer one once sweep
            // passes 180, and clockwise runs from the start down through the bottom.
            context.ArcTo(new Point(radius * endX, radius * endY),
                new Size(radius, radius), 0, sweepAngle > 180, SweepDirection.Clockwise);
            context.EndFigure(false);
            return geometry;
        }
    }

    private CancellationTokenSource? _animationCts;

    protected override void OnAttachedToVisualTree(VisualTreeAttachmentEventArgs e)
    {
        // Visibility at attach time decides whether the animation starts; the IsVisible branch
        // above adds the VisualRoot check for later changes.
        IsInVisualTreeAndVisible = IsVisible;
    }

    protected override void OnDetachedFromVisualTree(VisualTreeAttachmentEventArgs e)
    {
        IsInVisualTreeAndVisible = false;
    }
}
