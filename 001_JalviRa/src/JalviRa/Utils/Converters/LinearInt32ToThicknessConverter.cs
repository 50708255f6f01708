/*
 * Builds a Thickness whose four sides each grow linearly with a bound int, one slope (K) and one
 * offset (B) per side, for one-way bindings only.
 */
using Avalonia;
using Avalonia.Data.Converters;
using System.Globalization;

namespace JalviRa.Utils.Converters;

public class LinearInt32ToThicknessConverter : IValueConverter
{
    public double LeftK { get; set; }
    public double LeftB { get; set; }
    public double TopK { get; set; }
    public double TopB { get; set; }
    public double RightK { get; set; }
    public double RightB { get; set; }
    public double BottomK { get; set; }
    public double BottomB { get; set; }

    /// <summary>
    /// Each side is K * value + B, e.g. LeftK=8, LeftB=4 and value 2 give a left side of 20; a
    /// non-int value gives zero thickness.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        => value is int i
            ? new Thickness(LeftK * i + LeftB, TopK * i + TopB, RightK * i + RightB, BottomK * i + BottomB)
            : default(Thickness);

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotSupportedException();
}
