/*
 * Extends the icon radio button with four styled text properties: line height, alignment, trimming
 * and wrapping. Each is exposed through a GetValue/SetValue wrapper so that styles and bindings
 * can set it.
 */
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Layout;
using Avalonia.Media;
using Sytazo.GurnetUi.Converters;
using Avalonia.Data.Converters;

namespace Sytazo.GurnetUi.Controls
{
    /// <summary>
    /// Adds no behaviour beyond these properties, and none of them is registered with
    /// AffectsMeasure in this class.
    /// </summary>
    public class RadioButton : IconRadioButton
    {
        /// <summary>
        /// 获取或设置行高大小
        /// </summary>
        public double LineHeight
        {
            // Registered without a default, so it reads 0 until a style, binding or local value
            // sets it.
            get { return GetValue(LineHeightProperty); }
            set { SetValue(LineHeightProperty, value); }
        }

        /// <summary>
        /// <see cref="LineHeight"/>
        /// </summary>
        public static readonly StyledProperty<double> LineHeightProperty =
            AvaloniaProperty.Register<RadioButton, double>(nameof(LineHeight));

        /// <summary>
        /// 获取或设置文本对齐方式
        /// </summary>
        public TextAlignment TextAlignment
        {
            // No default is given, so it starts at the enum's default value.
            get { return GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        }

        /// <summary>
        /// <see cref="TextAlignment"/>
        /// </summary>
        public static readonly StyledProperty<TextAlignment> TextAlignmentProperty =
            AvaloniaProperty.Register<RadioButton, TextAlignment>(
                nameof(TextAlignment));

        /// <summary>
        /// 获取或设置文本如何处理显示不完整的部分
        /// </summary>
        public TextTrimming TextTrimming
        {
            // Defaults to TextTrimming.None, so overflowing text is not trimmed unless a style or
            // local value changes it.
            get { return GetValue(TextTrimmingProperty); }
            set { SetValue(TextTrimmingProperty, value); }
        }

        /// <summary>
        /// <see cref="TextTrimming"/>
        /// </summary>
        public static readonly StyledProperty<TextTrimming> TextTrimmingProperty =
            AvaloniaProperty.Register<RadioButton, TextTrimming>(
                nameof(TextTrimming), defaultValue: TextTrimming.None);

        /// <summary>
        /// 获取或设置文本显示时是否自动更具内部大小换行
        /// </summary>
        public TextWrapping TextWrapping
        {
            // Defaults to TextWrapping.NoWrap, keeping text on one line until wrapping is turned
            // on.
            get { return GetValue(TextWrappingProperty); }
            set { SetValue(TextWrappingProperty, value); }
        }

        /// <summary>
        /// <see cref="TextWrapping"/>
        /// </summary>
        public static readonly StyledProperty<TextWrapping> TextWrappingProperty =
            AvaloniaProperty.Register<RadioButton, TextWrapping>(
                nameof(TextWrapping), defaultValue: TextWrapping.NoWrap);
    }
}
