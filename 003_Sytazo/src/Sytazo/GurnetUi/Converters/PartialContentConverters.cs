using Avalonia;
using Avalonia.Data.Converters;

namespace Sytazo.GurnetUi.Converters
{
    /// <summary>
    /// Value converter methods that convert the value to partial value of <see cref="Avalonia.Thickness"/>.
    /// This is a static class.
    /// </summary>
    public static class PartialContentConverters
    {
        /// <summary>
        /// Gets the <see cref="IValueConverter"/> that returns the partial value structure of <see cref="Avalonia.CornerRadius"/>.
        /// </summary>
        public static IValueConverter CornerRadius
            => new PartialCornerRadiusConverter();

        /// <summary>
        /// Gets the <see cref="IValueConverter"/> that returns the partial value structure of <see cref="Avalonia.Thickness"/>.
        /// </summary>
        public static IValueConverter Thickness
            => new PartialThicknessConverter();
    }
}
