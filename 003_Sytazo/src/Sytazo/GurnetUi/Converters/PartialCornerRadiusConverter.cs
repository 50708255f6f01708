/*
 * Keeps chosen corners of an Avalonia CornerRadius and zeroes the rest, the choice coming from a
 * CornerRadiusConvertType parameter. The parameter may be the enum itself or text naming a member,
 * as markup usually supplies. A missing or unreadable parameter returns the radius unchanged, and
 * a value that is not a CornerRadius returns a zero radius.
 */
using System;
using Avalonia.Data.Converters;

namespace Sytazo.GurnetUi.Converters
{
    /// <summary>
    /// Value converter that returns the partial value structure of <see cref="Avalonia.CornerRadius"/>.
    /// </summary>
    public class PartialCornerRadiusConverter : IValueConverter
    {
        public object Convert(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo culture)
        {
            if (value is Avalonia.CornerRadius thickness)
            {
                if (parameter is not null)
                {
                    CornerRadiusConvertType type;
                    // Enum.TryParse on the parameter's text is case-sensitive here and also
                    // accepts a numeric string; a number that names no member then matches no case
                    // below and the full radius is returned.
                    if (parameter is CornerRadiusConvertType)
                        type = (CornerRadiusConvertType)parameter;
                    else if (!Enum.TryParse(parameter.ToString(), out type))
                        return thickness;

                    // The CornerRadius constructor takes topLeft, topRight, bottomRight,
                    // bottomLeft; for a radius of (4,5,6,7), Left gives (4,0,0,7) and Bottom gives
                    // (0,0,6,7).
                    switch (type)
                    {
                        case CornerRadiusConvertType.Left:
                            return new Avalonia.CornerRadius(thickness.TopLeft, 0, 0, thickness.BottomLeft);
                        case CornerRadiusConvertType.Right:
                            return new Avalonia.CornerRadius(0, thickness.TopRight, thickness.BottomRight, 0);
                        case CornerRadiusConvertType.Top:
                            return new Avalonia.CornerRadius(thickness.TopLeft, thickness.TopRight, 0, 0);
                        case CornerRadiusConvertType.Bottom:
                            return new Avalonia.CornerRadius(0, 0, thickness.BottomRight, thickness.BottomLeft);
                        // The Only cases keep one corner, e.g. OnlyBottomRight on (4,5,6,7) gives
                        // (0,0,6,0).
                        case CornerRadiusConvertType.OnlyTopLeft:
                            return new Avalonia.CornerRadius(thickness.TopLeft, 0, 0, 0);
                        case CornerRadiusConvertType.OnlyTopRight:
                            return new Avalonia.CornerRadius(0, thickness.TopRight, 0, 0);
                        case CornerRadiusConvertType.OnlyBottomLeft:
                            return new Avalonia.CornerRadius(0, 0, 0, thickness.BottomLeft);
                        case CornerRadiusConvertType.OnlyBottomRight:
                            return new Avalonia.CornerRadius(0, 0, thickness.BottomRight, 0);
                        // The Exclude cases zero one corner, e.g. ExcludeTopRight on (4,5,6,7)
                        // gives (4,0,6,7).
                        case CornerRadiusConvertType.ExcludeTopLeft:
                            return new Avalonia.CornerRadius(0, thickness.TopRight, thickness.BottomRight, thickness.BottomLeft);
                        case CornerRadiusConvertType.ExcludeTopRight:
                            return new Avalonia.CornerRadius(thickness.TopLeft, 0, thickness.BottomRight, thickness.BottomLeft);
                        case CornerRadiusConvertType.ExcludeBottomLeft:
                            return new Avalonia.CornerRadius(thickness.TopLeft, thickness.TopRight, thickness.BottomRight, 0);
                        case CornerRadiusConvertType.ExcludeBottomRight:
                            return new Avalonia.CornerRadius(thickness.TopLeft, thickness.TopRight, 0, thickness.BottomLeft);
                    }
                }

                return thickness;
            }
            else
            {
                // Null or any other type gives a zero radius rather than passing the value
                // through.
                return default(Avalonia.CornerRadius);
            }
        }

        public object ConvertBack(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
