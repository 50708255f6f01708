/*
 * Slides a layoutable element sideways by animating TranslateTransform.X between two values with
 * sine ease-out easing, and awaits the end of the animation. Extension methods take the off-screen
 * offset from a ScaleByDesignControl's scaled design width, and slide a panel in from, or out to,
 * the side given by its horizontal alignment.
 */
using Avalonia;
using Avalonia.Animation;
using Avalonia.Animation.Easings;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Styling;
using System;
using System.Threading.Tasks;

namespace JalviRa.UI.Utils;

public class TranslateXAnimator
{
    private readonly Layoutable _owner;

    public TranslateXAnimator(Layoutable owner)
    {
        _owner = owner;
    }

    public async Task TranslateAsync(double from, double to, TimeSpan? duration = null)
    {
        // The duration defaults to 300 ms when none is given.
        await CreateAnimation(from, to, duration ?? TimeSpan.FromMilliseconds(300))
            .RunAsync(_owner);
    }

    private static Animation CreateAnimation(double from, double to, TimeSpan duration)
    {
        var xProperty = TranslateTransform.XProperty;
        return new Animation
        {
            Children =
            {
                new KeyFrame
                {
                    Cue = new Cue(0.0),
                    Setters =
                    {
                        new Setter
                        {
                            Property = xProperty,
                            Value = from
                        }
                    }
                },
                new KeyFrame
                {
                    Cue = new Cue(1.0),
                    Setters =
                    {
                        new Setter
                        {
                            Property = xProperty,
                            Value = to
                        }
                    }
                }
            },
            Duration = duration,
            Easing = new SineEaseOut(),
            FillMode = FillMode.Forward
        };
    }
}

public static class TranslateXAnimatorExtensions
{
    public static async Task AnimateOutsideIn(this TranslateXAnimator manager,
        ScaleByDesignControl scaleControl, HorizontalAlignment alignment)
    {
        // The offset equals the on-screen width, e.g. a design width of 360 at scale 1.5 gives
        // 540.
        var designWidth = scaleControl.DesignWidth * scaleControl.ChildrenScale;
        // Left-aligned panels hide to the left (−540) and all others to the right (+540).
        var notVisibleX = alignment is HorizontalAlignment.Left ? -designWidth : designWidth;

        await manager.TranslateAsync(notVisibleX, 0);
    }


    public static async Task AnimateInsideOut(this TranslateXAnimator manager,
        ScaleByDesignControl scaleControl, HorizontalAlignment alignment)
    {
        var designWidth = scaleControl.DesignWidth * scaleControl.ChildrenScale;
        var notVisibleX = alignment is HorizontalAlignment.Left ? -designWidth : designWidth;

        // Ends at the off-screen offset, the reverse of AnimateOutsideIn.
        await manager.TranslateAsync(0, notVisibleX);
    }
}
