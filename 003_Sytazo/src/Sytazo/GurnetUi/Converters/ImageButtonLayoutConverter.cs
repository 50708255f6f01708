/*
 * Gives grid placement numbers for an image button's image and content, with one static table per
 * part and per property: row, row span, column and column span. A binding passes the layout as the
 * value and one table as the parameter, and Convert returns that table's entry. Side layouts split
 * two columns and span both rows, stacked layouts split two rows and span both columns, and
 * ImageUnderContent puts both parts over the whole grid so they overlap.
 */
using Avalonia.Data;
using Avalonia.Data.Converters;
using System;
using System.Collections.Generic;
using System.Globalization;
using Sytazo.GurnetUi.Controls;

namespace Sytazo.GurnetUi.Converters
{
    internal class ImageButtonLayoutConverter : IValueConverter
    {
        /// <summary>
        /// Only ImageOnBottom moves the image to row 1; the content table keeps the content at row
        /// 0 there, and the two swap for ImageOnTop.
        /// </summary>
        public static readonly IReadOnlyDictionary<ImageButtonLayout, int> ImageGridRowParameter = new Dictionary<ImageButtonLayout, int>()
        {
            {  ImageButtonLayout.ImageUnderContent, 0 },
            {  ImageButtonLayout.ImageOnLeft, 0 },
            {  ImageButtonLayout.ImageOnRight, 0 },
            {  ImageButtonLayout.ImageOnBottom, 1 },
            {  ImageButtonLayout.ImageOnTop, 0 },
        };

        /// <summary>
        /// Span 1 for the stacked layouts gives image and content a row each; the other layouts use
        /// 2 to fill both rows.
        /// </summary>
        public static readonly IReadOnlyDictionary<ImageButtonLayout, int> ImageGridRowSpanParameter = new Dictionary<ImageButtonLayout, int>()
        {
            {  ImageButtonLayout.ImageUnderContent, 2 },
            {  ImageButtonLayout.ImageOnLeft, 2 },
            {  ImageButtonLayout.ImageOnRight, 2 },
            {  ImageButtonLayout.ImageOnBottom, 1 },
            {  ImageButtonLayout.ImageOnTop, 1 },
        };

        /// <summary>
        /// Only ImageOnRight places the image in column 1, with the content at 0; ImageOnLeft is
        /// the reverse.
        /// </summary>
        public static readonly IReadOnlyDictionary<ImageButtonLayout, int> ImageGridColumnParameter = new Dictionary<ImageButtonLayout, int>()
        {
            {  ImageButtonLayout.ImageUnderContent, 0 },
            {  ImageButtonLayout.ImageOnLeft, 0 },
            {  ImageButtonLayout.ImageOnRight, 1 },
            {  ImageButtonLayout.ImageOnBottom, 0 },
            {  ImageButtonLayout.ImageOnTop, 0 },
        };

        /// <summary>
        /// Column index plus span never passes 2 in these tables: column 0 with span 2 fills the
        /// width, and either column with span 1 takes half.
        /// </summary>
        public static readonly IReadOnlyDictionary<ImageButtonLayout, int> ImageGridColumnSpanParameter = new Dictionary<ImageButtonLayout, int>()
        {
            {  ImageButtonLayout.ImageUnderContent, 2 },
            {  ImageButtonLayout.ImageOnLeft, 1 },
            {  ImageButtonLayout.ImageOnRight, 1 },
            {  ImageButtonLayout.ImageOnBottom, 2 },
            {  ImageButtonLayout.ImageOnTop, 2 },
        };

        /// <summary>
        /// Example for ImageOnTop: image row 0 span 1, content row 1 span 1, both column 0 span 2,
        /// so the image sits above full-width content.
        /// </summary>
        public static readonly IReadOnlyDictionary<ImageButtonLayout, int> ContentGridRowParameter = new Dictionary<ImageButtonLayout, int>()
        {
            {  ImageButtonLayout.ImageUnderContent, 0 },
            {  ImageButtonLayout.ImageOnLeft, 0 },
            {  ImageButtonLayout.ImageOnRight, 0 },
            {  ImageButtonLayout.ImageOnBottom, 0 },
            {  ImageButtonLayout.ImageOnTop, 1 },
        };

        public static readonly IReadOnlyDictionary<ImageButtonLayout, int> ContentGridRowSpanParameter = new Dictionary<ImageButtonLayout, int>()
        {
            {  ImageButtonLayout.ImageUnderContent, 2 },
            {  ImageButtonLayout.ImageOnLeft, 2 },
            {  ImageButtonLayout.ImageOnRight, 2 },
            {  ImageButtonLayout.ImageOnBottom, 1 },
            {  ImageButtonLayout.ImageOnTop, 1 },
        };

        public static readonly IReadOnlyDictionary<ImageButtonLayout, int> ContentGridColumnParameter = new Dictionary<ImageButtonLayout, int>()
        {
            {  ImageButtonLayout.ImageUnderContent, 0 },
            {  ImageButtonLayout.ImageOnLeft, 1 },
            {  ImageButtonLayout.ImageOnRight, 0 },
            {  ImageButtonLayout.ImageOnBottom, 0 },
            {  ImageButtonLayout.ImageOnTop, 0 },
        };

        public static readonly IReadOnlyDictionary<ImageButtonLayout, int> ContentGridColumnSpanParameter = new Dictionary<ImageButtonLayout, int>()
        {
            {  ImageButtonLayout.ImageUnderContent, 2 },
            {  ImageButtonLayout.ImageOnLeft, 1 },
            {  ImageButtonLayout.ImageOnRight, 1 },
            {  ImageButtonLayout.ImageOnBottom, 2 },
            {  ImageButtonLayout.ImageOnTop, 2 },
        };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Both the table and the value must have exactly these types; otherwise, or for a
            // layout not in the table, the result is 0.
            if(parameter is IReadOnlyDictionary<ImageButtonLayout,int> dictionary && value is ImageButtonLayout layout)
            {
                return dictionary.GetValueOrDefault(layout, 0);
            }
            else
            {
                return 0;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
