/*
 * Builds one display string from a SchoolInfo's campus and classroom, taking each part's
 * DisplayName and falling back to Name. Conversion is one-way for bindings.
 */
using System;
using System.Globalization;
using Avalonia.Data.Converters;
using JalviRa.Apis.Services.Foundation.School;

namespace JalviRa.UI.SideBars.Views.Converters;

/// <summary>
/// 将学校信息转换为教室名称显示文本。（校区 + 教室名称）
/// </summary>
public sealed class SchoolInfoToClassroomNameConverter : IValueConverter
{
    /// <summary>
    /// Shared instance so bindings can reuse one converter.
    /// </summary>
    public static readonly SchoolInfoToClassroomNameConverter Instance = new();

    /// <inheritdoc />
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        if (value is SchoolInfo schoolInfo)
        {
            // `??` falls back only on null, so an empty DisplayName is kept rather than replaced
            // by Name.
            var campus = schoolInfo.Campus?.DisplayName ?? schoolInfo.Campus?.Name;
            var classroom = schoolInfo.Classroom?.DisplayName ?? schoolInfo.Classroom?.Name;

            if (string.IsNullOrEmpty(campus) && string.IsNullOrEmpty(classroom))
            {
                return string.Empty;
            }

            // One part is present here, so that part is returned alone with no separator.
            if (string.IsNullOrEmpty(campus))
            {
                return classroom ?? string.Empty;
            }

            if (string.IsNullOrEmpty(classroom))
            {
                return campus;
            }

            // For example, campus "East" and classroom "101" give "East 101".
            return $"{campus} {classroom}";
        }

        // A null or non-SchoolInfo value also shows as empty text.
        return string.Empty;
    }

    /// <inheritdoc />
    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
