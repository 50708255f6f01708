/*
 * Turns an ImageButtonLayout into a HorizontalAlignment through one of two static tables, one for
 * the image and one for the content, which the binding passes as the converter parameter. Convert
 * just looks the layout up in whichever table it receives, so one converter serves both parts.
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
    internal class ImageButtonHorizontalAlignmentConverter : IValueConverter
    {
        /// <summary>
        /// Side layouts push the image toward the content: ImageOnLeft gives Right and ImageOnRight
        /// gives Left; every other layout centers it.
        /// </summary>
        public static readonly IReadOnlyDictionary<ImageButtonLayout, HorizontalAlignment> ImageHorizontalAlignmentParameter = new Dictionary<ImageButtonLayout,HorizontalAlignment>()
        {
            {  ImageButtonLayout.ImageUnderContent, HorizontalAlignment.Center },
            {  ImageButtonLayout.ImageOnLeft, HorizontalAlignment.Right },
            {  ImageButtonLayout.ImageOnRight, HorizontalAlignment.Left },
            {  ImageButtonLayout.ImageOnBottom, HorizontalAlignment.Center },
            {  ImageButtonLayout.ImageOnTop, HorizontalAlignment.Center },
        };

        /// <summary>
        /// Mirror of the image table for side layouts, e.g. ImageOnLeft gives Left, so image and
        /// content meet where their columns touch.
        /// </summary>
        public static readonly IReadOnlyDictionary<ImageButtonLayout, HorizontalAlignment> ContentHorizontalAlignmentParameter = new Dictionary<ImageButtonLayout, HorizontalAlignment>()
        {
            {  ImageButtonLayout.ImageUnderContent, HorizontalAlignment.Center },
            {  ImageButtonLayout.ImageOnLeft, HorizontalAlignment.Left },
            {  ImageButtonLayout.ImageOnRight, HorizontalAlignment.Right },
            {  ImageButtonLayout.ImageOnBottom, HorizontalAlignment.Center },
            {  ImageButtonLayout.ImageOnTop, HorizontalAlignment.Center },
        };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A missing parameter, a table of another type, a non-layout value or a layout absent
            // from the table all end in Center.
            if (parameter is IReadOnlyDictionary<ImageButtonLayout, HorizontalAlignment> dictionary && value is ImageButtonLayout layout)
            {
                return dictionary.GetValueOrDefault(layout, HorizontalAlignment.Center);
            }
            else
            {
                return HorizontalAlignment.Center;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
