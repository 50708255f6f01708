using Avalonia;
using Avalonia.Automation.Peers;
using Avalonia.Media;

namespace Sytazo.GurnetUi.Controls
{
    /// <summary>
    /// The per-state icon geometries and brushes of the icon toggle button; the plain and hover/pressed/disabled ones
    /// are IconButton's, the checked ones are registered here and shared with IconRadioButton and CheckBox.
    /// </summary>
    public partial class IconToggleButton
    {
        /// <summary>
        /// 定义 <see cref="HoverData"/> 属性.
        /// </summary>
        public static readonly StyledProperty<Geometry?> HoverDataProperty =
            IconButton.HoverDataProperty.AddOwner<IconToggleButton>();

        /// <summary>
        /// 定义 <see cref="HoverFill"/> 属性.
        /// </summary>
        public static readonly StyledProperty<IBrush?> HoverFillProperty =
            IconButton.HoverFillProperty.AddOwner<IconToggleButton>();

        /// <summary>
        /// 定义 <see cref="PressedData"/> 属性.
        /// </summary>
        public static readonly StyledProperty<Geometry?> PressedDataProperty =
            IconButton.PressedDataProperty.AddOwner<IconToggleButton>();

        /// <summary>
        /// 定义 <see cref="PressedFill"/> 属性.
        /// </summary>
        public static readonly StyledProperty<IBrush?> PressedFillProperty =
            IconButton.PressedFillProperty.AddOwner<IconToggleButton>();

        /// <summary>
        /// 定义 <see cref="DisabledData"/> 属性.
        /// </summary>
        public static readonly StyledProperty<Geometry?> DisabledDataProperty =
            IconButton.DisabledDataProperty.AddOwner<IconToggleButton>();

        /// <summary>
        /// 定义 <see cref="DisabledFill"/> 属性.
        /// </summary>
        public static readonly StyledProperty<IBrush?> DisabledFillProperty =
            IconButton.DisabledFillProperty.AddOwner<IconToggleButton>();

        /// <summary>
        /// 定义 <see cref="CheckedData"/> 属性.
        /// </summary>
        public static readonly StyledProperty<Geometry?> CheckedDataProperty =
            AvaloniaProperty.Register<IconToggleButton, Geometry?>(nameof(CheckedData));

        /// <summary>
        /// 定义 <see cref="CheckedFill"/> 属性.
        /// </summary>
        public static readonly StyledProperty<IBrush?> CheckedFillProperty =
            AvaloniaProperty.Register<IconToggleButton, IBrush?>(nameof(CheckedFill));

        /// <summary>
        /// 定义 <see cref="CheckedHoverData"/> 属性.
        /// </summary>
        public static readonly StyledProperty<Geometry?> CheckedHoverDataProperty =
            AvaloniaProperty.Register<IconToggleButton, Geometry?>(nameof(CheckedHoverData));

        /// <summary>
        /// 定义 <see cref="CheckedHoverFill"/> 属性.
        /// </summary>
        public static readonly StyledProperty<IBrush?> CheckedHoverFillProperty =
            AvaloniaProperty.Register<IconToggleButton, IBrush?>(nameof(CheckedHoverFill));

        /// <summary>
        /// 定义 <see cref="CheckedDisabledData"/> 属性.
        /// </summary>
        public static readonly StyledProperty<Geometry?> CheckedDisabledDataProperty =
            AvaloniaProperty.Register<IconToggleButton, Geometry?>(nameof(CheckedDisabledData));

        /// <summary>
        /// 定义 <see cref="CheckedDisabledFill"/> 属性.
        /// </summary>
        public static readonly StyledProperty<IBrush?> CheckedDisabledFillProperty =
            AvaloniaProperty.Register<IconToggleButton, IBrush?>(nameof(CheckedDisabledFill));

        /// <summary>
        /// 获取或设置按钮在鼠标悬停状态下的图标几何图形.
        /// </summary>
        public Geometry? HoverData
        {
            get => GetValue(HoverDataProperty);
            set => SetValue(HoverDataProperty, value);
        }

        /// <summary>
        /// 获取或设置按钮在鼠标悬停状态下的图标画刷.
        /// </summary>
        public IBrush? HoverFill
        {
            get => GetValue(HoverFillProperty);
            set => SetValue(HoverFillProperty, value);
        }

        /// <summary>
        /// 获取或设置按钮在鼠标按下状态下的图标几何图形.
        /// </summary>
        public Geometry? PressedData
        {
            get => GetValue(PressedDataProperty);
            set => SetValue(PressedDataProperty, value);
        }

        /// <summary>
        /// 获取或设置按钮在鼠标按下状态下的图标画刷.
        /// </summary>
        public IBrush? PressedFill
        {
            get => GetValue(PressedFillProperty);
            set => SetValue(PressedFillProperty, value);
        }

        /// <summary>
        /// 获取或设置按钮在禁用状态下的图标几何图形.
        /// </summary>
        public Geometry? DisabledData
        {
            get => GetValue(DisabledDataProperty);
            set => SetValue(DisabledDataProperty, value);
        }

        /// <summary>
        /// 获取或设置按钮在禁用状态下的图标画刷.
        /// </summary>
        public IBrush? DisabledFill
        {
            get => GetValue(DisabledFillProperty);
            set => SetValue(DisabledFillProperty, value);
        }

        /// <summary>
        /// 获取或设置按钮在选中状态的图标几何图形.
        /// </summary>
        public Geometry? CheckedData
        {
            get => GetValue(CheckedDataProperty);
            set => SetValue(CheckedDataProperty, value);
        }

        /// <summary>
        /// 获取或设置按钮在选中状态的图标画刷.
        /// </summary>
        public IBrush? CheckedFill
        {
            get => GetValue(CheckedFillProperty);
            set => SetValue(CheckedFillProperty, value);
        }

        /// <summary>
        /// 获取或设置按钮在选中状态下且鼠标悬停状态下的图标几何图形.
        /// </summary>
        public Geometry? CheckedHoverData
        {
            get => GetValue(CheckedHoverDataProperty);
            set => SetValue(CheckedHoverDataProperty, value);
        }

        /// <summary>
        /// 获取或设置按钮在选中状态下且鼠标悬停状态下的图标画刷.
        /// </summary>
        public IBrush? CheckedHoverFill
        {
            get => GetValue(CheckedHoverFillProperty);
            set => SetValue(CheckedHoverFillProperty, value);
        }

        /// <summary>
        /// 获取或设置按钮在禁用且选中状态下的图标几何图形.
        /// </summary>
        public Geometry? CheckedDisabledData
        {
            get => GetValue(CheckedDisabledDataProperty);
            set => SetValue(CheckedDisabledDataProperty, value);
        }

        /// <summary>
        /// 获取或设置按钮在禁用且选中状态下的图标画刷.
        /// </summary>
        public IBrush? CheckedDisabledFill
        {
            get => GetValue(CheckedDisabledFillProperty);
            set => SetValue(CheckedDisabledFillProperty, value);
        }
    }

    /// <summary>
    /// Automation peer that <see cref="IconToggleButton"/> supplies; it reports the button as a toggle button.
    /// </summary>
    public class CustomToggleButtonAutomationPeer : ToggleButtonAutomationPeer
    {
        public CustomToggleButtonAutomationPeer(IconToggleButton owner) : base(owner)
        {
        }
    }
}
