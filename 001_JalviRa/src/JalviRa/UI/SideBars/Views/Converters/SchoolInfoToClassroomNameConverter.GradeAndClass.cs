/*
 * Builds a classroom label from a SchoolInfo. The label starts with the building name, cut to 10
 * characters with "..." appended when it is longer. A grade-and-class suffix follows when both
 * codes are present. Grade codes "1" to "9" map to numbered grades and "10" to "12" to the three
 * senior-high years. Any other code adds nothing. Null is returned when the value is not a
 * SchoolInfo or has no building name.
 */
using Avalonia.Data.Converters;
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using JalviRa.Apis.Services.DeviceInformation;

namespace JalviRa.UI.SideBars.Views.Converters;

public sealed class SchoolInfoToClassroomNameConverter : IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        if (value is SchoolInfo schoolInfo && schoolInfo is { BuildingName: not null })
        {
            var sb = new StringBuilder(schoolInfo.BuildingName);
            const int maximumLength = 10;
            // A 12-character name becomes its first 10 characters plus "...". A name of exactly 10
            // characters is kept as it is.
            if (sb.Length > maximumLength)
            {
                sb.Length = maximumLength;
                sb.Append("...");
            }

            // For example, GradeCode "10" with ClassCode "3" appends " 丨 高一3班". If either code is
            // null, the label is the building name alone.
            if (schoolInfo.GradeCode is { } gradeCode && schoolInfo.ClassCode is { } classCode)
            {
                sb.Append(gradeCode switch
                {
                    "1" => $" 丨 一年级{classCode}班",
                    "2" => $" 丨 二年级{classCode}班",
                    "3" => $" 丨 三年级{classCode}班",
                    "4" => $" 丨 四年级{classCode}班",
                    "5" => $" 丨 五年级{classCode}班",
                    "6" => $" 丨 六年级{classCode}班",
                    "7" => $" 丨 七年级{classCode}班",
                    "8" => $" 丨 八年级{classCode}班",
                    "9" => $" 丨 九年级{classCode}班",
                    "10" => $" 丨 高一{classCode}班",
                    "11" => $" 丨 高二{classCode}班",
                    "12" => $" 丨 高三{classCode}班",
                    _ => "",
                });
            }

            return sb.ToString();
        }

        // Returning null leaves the bound text empty.
        return null;
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // The conversion is one-way only.
        throw new NotSupportedException();
    }
}
