/*
 * Gathers the image-button and prompt-box converters behind static properties that markup can
 * reference; each getter is expression-bodied, so every access builds a fresh converter instance
 * rather than returning a shared one.
 */
using Avalonia.Data.Converters;

namespace Sytazo.GurnetUi.Converters
{
    internal static class ControlConverters
    {
        public static IValueConverter ImageButtonLayout
            => new ImageButtonLayoutConverter();

        public static IValueConverter ImageButtonVerticalAlignment
            => new ImageButtonVerticalAlignmentConverter();

        public static IValueConverter ImageButtonHorizontalAlignment
            => new ImageButtonHorizontalAlignmentConverter();

        public static IValueConverter PromptBoxLayout
            => new PromptBoxLayoutConverter();

        public static IValueConverter PromptBoxLayoutToVisibility
            => new PromptBoxLayoutToVisibilityConverter();
    }
}
