/*
 * Turns an ImageButtonLayout into a VerticalAlignment through one of two static tables, one for
 * the image and one for the content, which the binding passes as the converter parameter. For
 * stacked layouts the two parts lean toward each other; side layouts and ImageUnderContent center
 * both.
 */
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Layout;
using System;
using System.Collections.Generic;
using System.Globalization;
using Sytazo.GurnetUi.Controls;

namespace Sytazo.GurnetUi.Converters
{
    internal class ImageButtonVerticalAlignmentConverter : IValueConverter
    {
        /// <summary>
        /// ImageOnBottom gives Top and ImageOnTop gives Bottom, so the image hugs the edge of its
        /// row that faces the content.
        /// </summary>
        public static readonly IReadOnlyDictionary<ImageButtonLayout, VerticalAlignment> ImageVerticalAlignmentParameter = new Dictionary<ImageButtonLayout, VerticalAlignment>()
        {
            {  ImageButtonLayout.ImageUnderContent, VerticalAlignment.Center },
            {  ImageButtonLayout.ImageOnLeft, VerticalAlignment.Center },
            {  ImageButtonLayout.ImageOnRight, VerticalAlignment.Center },
            {  ImageButtonLayout.ImageOnBottom, VerticalAlignment.Top },
            {  ImageButtonLayout.ImageOnTop, VerticalAlignment.Bottom },
        };

        /// <summary>
        /// Opposite of the image table for stacked layouts: ImageOnTop gives Top, pulling the
        /// content up against the image's row.
        /// </summary>
        public static readonly IReadOnlyDictionary<ImageButtonLayout, VerticalAlignment> ContentVerticalAlignmentParameter = new Dictionary<ImageButtonLayout, VerticalAlignment>()
        {
            {  ImageButtonLayout.ImageUnderContent, VerticalAlignment.Center },
            {  ImageButtonLayout.ImageOnLeft, VerticalAlignment.Center },
            {  ImageButtonLayout.ImageOnRight, VerticalAlignment.Center },
            {  ImageButtonLayout.ImageOnBottom, VerticalAlignment.Bottom },
            {  ImageButtonLayout.ImageOnTop, VerticalAlignment.Top },
        };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any mismatch of parameter or value type, or a layout not in the table, falls back to
            // Center.
            if (parameter is IReadOnlyDictionary<ImageButtonLayout, VerticalAlignment> dictionary && value is ImageButtonLayout layout)
            {
                return dictionary.GetValueOrDefault(layout, VerticalAlignment.Center);
            }
            else
            {
                return VerticalAlignment.Center;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
