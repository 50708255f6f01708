/*
 * Keeps chosen sides of an Avalonia Thickness and zeroes the rest, the choice coming from a
 * ThicknessConvertType parameter given either as the enum or as text naming a member. A missing
 * parameter, text that does not parse, or a number naming no member returns the thickness
 * unchanged; a value that is not a Thickness returns a zero thickness.
 */
using System;
using Avalonia.Data.Converters;

namespace Sytazo.GurnetUi.Converters
{

    /// <summary>
    /// Value converter that returns the partial value structure of <see cref="Avalonia.Thickness"/>.
    /// </summary>
    public class PartialThicknessConverter : IValueConverter
    {
        public object Convert(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo culture)
        {
            if (value is Avalonia.Thickness thickness)
            {
                if(parameter is not null)
                {
                    ThicknessConvertType type;
                    // Text goes through case-sensitive Enum.TryParse, so markup strings must match
                    // member names exactly; numeric strings parse too.
                    if (parameter is ThicknessConvertType)
                        type = (ThicknessConvertType)parameter;
                    else if (!Enum.TryParse(parameter.ToString(), out type))
                        return thickness;

                    // The Thickness constructor takes left, top, right, bottom; for (1,2,3,4),
                    // OnlyRight gives (0,0,3,0) and TopAndBottom gives (0,2,0,4).
                    switch(type)
                    {
                        case ThicknessConvertType.OnlyLeft:
                            return new Avalonia.Thickness(thickness.Left, 0, 0, 0);
                        case ThicknessConvertType.OnlyRight:
                            return new Avalonia.Thickness(0, 0, thickness.Right, 0);
                        case ThicknessConvertType.OnlyTop:
                            return new Avalonia.Thickness(0, thickness.Top, 0, 0);
                        case ThicknessConvertType.OnlyBottom:
                            return new Avalonia.Thickness(0, 0, 0, thickness.Bottom);
                        case ThicknessConvertType.LeftAndRight:
                            return new Avalonia.Thickness(thickness.Left, 0, thickness.Right, 0);
                        case ThicknessConvertType.TopAndBottom:
                            return new Avalonia.Thickness(0, thickness.Top, 0, thickness.Bottom);
                        // The paired cases keep the two named sides, e.g. RightAndTop on (1,2,3,4)
                        // gives (0,2,3,0).
                        case ThicknessConvertType.LeftAndTop:
                            return new Avalonia.Thickness(thickness.Left, thickness.Top, 0, 0);
                        case ThicknessConvertType.RightAndTop:
                            return new Avalonia.Thickness(0, thickness.Top, thickness.Right, 0);
                        case ThicknessConvertType.LeftAndBottom:
                            return new Avalonia.Thickness(thickness.Left, 0, 0, thickness.Bottom);
                        case ThicknessConvertType.RightAndBottom:
                            return new Avalonia.Thickness(0, 0, thickness.Right, thickness.Bottom);
                        // The Exclude cases zero one side, e.g. ExcludeTop on (1,2,3,4) gives
                        // (1,0,3,4).
                        case ThicknessConvertType.ExcludeLeft:
                            return new Avalonia.Thickness(0, thickness.Top, thickness.Right, thickness.Bottom);
                        case ThicknessConvertType.ExcludeRight:
                            return new Avalonia.Thickness(thickness.Left, thickness.Top, 0, thickness.Bottom);
                        case ThicknessConvertType.ExcludeTop:
                            return new Avalonia.Thickness(thickness.Left, 0, thickness.Right, thickness.Bottom);
                        case ThicknessConvertType.ExcludeBottom:
                            return new Avalonia.Thickness(thickness.Left, thickness.Top, thickness.Right, 0);
                    }
                }

                // Reached for a null parameter or for a parsed value that matches no case.
                return thickness;
            }
            else
            {
                // Null or a non-Thickness value yields default(Thickness), with all four sides
                // zero.
                return default(Avalonia.Thickness);
            }
        }

        public object ConvertBack(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
