/*
 * Starts eased horizontal slide animations on controls and reads a control's current horizontal
 * translation, which the start method uses to skip animations already at their target.
 */
using Avalonia;
using Avalonia.Animation;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Styling;
using System;
using System.Linq;
using Avalonia.Animation.Easings;

namespace JalviRa.UI.Utils;

public static class MotionExtensions
{

    public static void StartTranslateX(this Control target, TimeSpan timeSpan, double to, double? from = null)
    {
        // A value within 0.01 of the target counts as already there, so no animation starts.
        if (Math.Abs(target.GetTranslateTransformX() - to) < 0.01) return;
        var animation = new Animation
        {
            FillMode = FillMode.Forward,
            Duration = timeSpan,
            Easing = new QuadraticEaseInOut()
        };
        if (from is not null)
        {
            animation.Children.Add(new KeyFrame
            {
                Cue = new Cue(0.0),
                Setters = { new Setter { Property = TranslateTransform.XProperty, Value = from.Value } }
            });
        }
        animation.Children.Add(new KeyFrame
        {
            Cue = new Cue(1.0),
            Setters = { new Setter { Property = TranslateTransform.XProperty, Value = to } }
        });
        // The task is not awaited, so the method returns while the animation is still running;
        // FillMode.Forward keeps the final X afterwards.
        animation.RunAsync(target);
    }

    public static double GetTranslateTransformX(this Control control)
    {
        // Only a TranslateTransform inside a TransformGroup is found; any other RenderTransform,
        // or none at all, reads as 0.
        if (control.RenderTransform is TransformGroup transformGroup)
        {
            foreach (var transform in transformGroup.Children)
            {
                if (transform is TranslateTransform translate)
                    return translate.X;
            }
        }
        return 0.0;
    }
}
