/*
 * Shows a PromptBox as a modal dialog over an owner window and reports which button closed it.
 * ShowDialog wraps the prompt in a ShadowContainer and picks its corner radius and shadow style
 * classes from the shadow type through two matching lookup methods. It then hosts the container in
 * a borderless, transparent window sized to its content. Handlers on the prompt's close, primary
 * and secondary buttons record the result and close that window, and an optional pointer handler
 * lets the user drag it. The awaited result is true for primary, false for secondary and null
 * otherwise.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Media;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Sytazo.GurnetUi.Controls
{
    public static class PromptBoxExtension
    {
        /// <summary>
        /// 以对话框方式显示对话框
        /// </summary>
        public static async Task<bool?> ShowDialog(this PromptBox promptBox, Window owner,
            //c#参数添加默认值的参数要位于非默认值参数的后面
            bool isDraggable = true, PromptBoxShadowType shadowType = PromptBoxShadowType.MediumR8, bool topmost = false)
        {
            // Starts as null, so any close that does not pass through the primary or secondary
            // handler returns null.
            bool? dialogResult = null;

            //用Border盛装promptBox以达到客户端区域投影效果
            #region Shadow

            ShadowContainer sc = new ShadowContainer
            {
                Content = promptBox,
                Background = promptBox.Background
            };
            // The radius is written onto the passed PromptBox itself and stays there after the
            // dialog closes.
            promptBox.CornerRadius = GetCornerRadius(shadowType);
            // Small, Medium and Large map to the Bottom, Middle and Top classes, with R4, R8 or
            // R12 added for rounded types; for the default MediumR8 the radius becomes 8 and the
            // classes Middle and R8, and an unlisted type falls back to Bottom and R4 with radius
            // 4.
            sc.Classes.AddRange(GetPromptBoxShadowClasses(shadowType));

            #endregion

            //定义承载对话框的窗口
            var additionalWindow = new Window()
            {
                CanResize = false,
                ShowInTaskbar = false,
                Topmost = topmost,
                Content = sc,
                Title = promptBox.Title ?? string.Empty,
                Background = Brushes.Transparent,
                TransparencyBackgroundFallback = Brushes.White,
                SystemDecorations = SystemDecorations.None,
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };

            // Each handler is declared as null first and assigned afterwards so the lambda can
            // refer to itself and unsubscribe from the prompt when it runs.
            EventHandler<RoutedEventArgs>? closeButtonClick = null;
            closeButtonClick = (sender, e) =>
            {
                dialogResult = null;
                promptBox.CloseButtonClick -= closeButtonClick;
                // Closing the window completes the awaited ShowDialog below, so the result has to
                // be set before this call.
                additionalWindow.Close();
            };
            EventHandler<RoutedEventArgs>? primaryButtonClick = null;
            primaryButtonClick = (sender, e) =>
            {
                // Primary yields true and secondary false, so callers can tell these two choices
                // apart from a plain close.
                dialogResult = true;
                promptBox.PrimaryButtonClick -= primaryButtonClick;
                additionalWindow.Close();
            };
            EventHandler<RoutedEventArgs>? secondaryButtonClick = null;
            secondaryButtonClick = (sender, e) =>
            {
                dialogResult = false;
                promptBox.SecondaryButtonClick -= secondaryButtonClick;
                additionalWindow.Close();
            };


            // When isDraggable is false, the window stays where CenterOwner placed it.
            if (isDraggable)
            {
                EventHandler<PointerPressedEventArgs> Prompt_MouseLeftButtonDown = (sender, e) =>
                {
                    // here BeginMoveDrag is used, because window has no Border.
                    additionalWindow.BeginMoveDrag(e);
                };

                EventHandler mouseEventProcessingClose = (sender, e) =>
                {
                    promptBox.PointerPressed -= Prompt_MouseLeftButtonDown;
                };
                // The pointer handler is removed when the window closes, so a PromptBox shown
                // again does not keep starting drags on this closed window.
                additionalWindow.Closed += mouseEventProcessingClose;
                promptBox.PointerPressed += Prompt_MouseLeftButtonDown;
            }

            promptBox.CloseButtonClick -= closeButtonClick;
            promptBox.PrimaryButtonClick -= primaryButtonClick;
            promptBox.SecondaryButtonClick -= secondaryButtonClick;

            // Subscriptions are made before the window is shown, because ShowDialog is awaited and
            // nothing else in this method runs until the window has closed.
            promptBox.CloseButtonClick += closeButtonClick;
            promptBox.PrimaryButtonClick += primaryButtonClick;
            promptBox.SecondaryButtonClick += secondaryButtonClick;

            // ShowDialog opens the window modally over owner; when it returns, the window is
            // closed and dialogResult holds whatever the clicked handler stored.
            await additionalWindow.ShowDialog(owner);
            return dialogResult;
        }


        /// <summary>
        /// 各种PromptBox阴影类型设置阴影圆角
        /// </summary>
        private static CornerRadius GetCornerRadius(PromptBoxShadowType type) => type switch
        {

            PromptBoxShadowType.Small => new CornerRadius(0),
            PromptBoxShadowType.SmallR4 => new CornerRadius(4),
            PromptBoxShadowType.SmallR8 => new CornerRadius(8),
            PromptBoxShadowType.SmallR12 => new CornerRadius(12),
            PromptBoxShadowType.Medium => new CornerRadius(0),
            PromptBoxShadowType.MediumR4 => new CornerRadius(4),
            PromptBoxShadowType.MediumR8 => new CornerRadius(8),
            PromptBoxShadowType.MediumR12 => new CornerRadius(12),
            PromptBoxShadowType.Large => new CornerRadius(0),
            PromptBoxShadowType.LargeR4 => new CornerRadius(4),
            PromptBoxShadowType.LargeR8 => new CornerRadius(8),
            PromptBoxShadowType.LargeR12 => new CornerRadius(12),
            _ => new CornerRadius(4)
        };

        /// <summary>
        /// 各种PromptBox阴影类型设置投影类
        /// </summary>
        private static Classes GetPromptBoxShadowClasses(PromptBoxShadowType type) => type switch
        {
            PromptBoxShadowType.Small =>
                new Classes("Bottom"),//Style=PromptBoxShadow.Bottom
            PromptBoxShadowType.SmallR4 =>
                new Classes("Bottom", "R4"),//Style=PromptBoxShadow.Bottom.R4
            PromptBoxShadowType.SmallR8 =>
                new Classes("Bottom", "R8"),//Style=PromptBoxShadow.Bottom.R8
            PromptBoxShadowType.SmallR12 =>
                new Classes("Bottom", "R12"),//Style=PromptBoxShadow.Bottom.R12
            PromptBoxShadowType.Medium =>
                new Classes("Middle"),//Style=PromptBoxShadow.Middle
            PromptBoxShadowType.MediumR4 =>
                new Classes("Middle", "R4"),//Style=PromptBoxShadow.Middle.R4
            PromptBoxShadowType.MediumR8 =>
                new Classes("Middle", "R8"),//Style=PromptBoxShadow.Middle.R8
            PromptBoxShadowType.MediumR12 =>
                new Classes("Middle", "R12"),//Style=PromptBoxShadow.Middle.R12
            PromptBoxShadowType.Large =>
                new Classes("Top"),//Style=PromptBoxShadow.Top
            PromptBoxShadowType.LargeR4 =>
                new Classes("Top", "R4"),//Style=PromptBoxShadow.Top.R4
            PromptBoxShadowType.LargeR8 =>
                new Classes("Top", "R8"),//Style=PromptBoxShadow.Top.R8
            PromptBoxShadowType.LargeR12 =>
                new Classes("Top", "R12"),//Style=PromptBoxShadow.Top.R12
            _ => new Classes("Bottom", "R4")
        };
    }
}
