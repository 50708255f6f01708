using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Metadata;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Media;

namespace Sytazo.GurnetUi.Controls;

/// <summary>
/// 提示框: a title with an optional icon, the content, an optional check box and up to two text buttons, with a close
/// button in the corner. The clicks of the template's PART_CloseButton, PART_PrimaryButton and PART_SecondaryButton
/// come out as <see cref="CloseButtonClick"/>, <see cref="PrimaryButtonClick"/> and <see cref="SecondaryButtonClick"/>.
/// </summary>
[TemplatePart("PART_CloseButton", typeof(Avalonia.Controls.Button))]
[TemplatePart("PART_PrimaryButton", typeof(Avalonia.Controls.Button))]
[TemplatePart("PART_SecondaryButton", typeof(Avalonia.Controls.Button))]
public partial class PromptBox : ContentControl
{
    /// <summary>
    /// 定义 <see cref="Title"/> 属性.
    /// </summary>
    public static readonly StyledProperty<string?> TitleProperty =
        AvaloniaProperty.Register<PromptBox, string?>(nameof(Title));

    /// <summary>
    /// 定义 <see cref="TitleForeground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> TitleForegroundProperty =
        AvaloniaProperty.Register<PromptBox, IBrush?>(nameof(TitleForeground));

    /// <summary>
    /// 定义 <see cref="Icon"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IImage?> IconProperty =
        AvaloniaProperty.Register<PromptBox, IImage?>(nameof(Icon));

    /// <summary>
    /// 定义 <see cref="IconWidth"/> 属性.
    /// </summary>
    public static readonly StyledProperty<double> IconWidthProperty =
        AvaloniaProperty.Register<PromptBox, double>(nameof(IconWidth), 20d);

    /// <summary>
    /// 定义 <see cref="IconHeight"/> 属性.
    /// </summary>
    public static readonly StyledProperty<double> IconHeightProperty =
        AvaloniaProperty.Register<PromptBox, double>(nameof(IconHeight), 20d);

    /// <summary>
    /// 定义 <see cref="IconStretch"/> 属性.
    /// </summary>
    public static readonly StyledProperty<Stretch> IconStretchProperty =
        AvaloniaProperty.Register<PromptBox, Stretch>(nameof(IconStretch), Stretch.Uniform);

    /// <summary>
    /// 定义 <see cref="ExtensionConfigText"/> 属性.
    /// </summary>
    public static readonly StyledProperty<string?> ExtensionConfigTextProperty =
        AvaloniaProperty.Register<PromptBox, string?>(nameof(ExtensionConfigText));

    /// <summary>
    /// 定义 <see cref="IsExtensionConfigCheckBoxVisible"/> 属性.
    /// </summary>
    public static readonly StyledProperty<bool> IsExtensionConfigCheckBoxVisibleProperty =
        AvaloniaProperty.Register<PromptBox, bool>(nameof(IsExtensionConfigCheckBoxVisible));

    /// <summary>
    /// 定义 <see cref="IsExtensionConfigCheckBoxChecked"/> 属性.
    /// </summary>
    public static readonly StyledProperty<bool> IsExtensionConfigCheckBoxCheckedProperty =
        AvaloniaProperty.Register<PromptBox, bool>(nameof(IsExtensionConfigCheckBoxChecked), defaultBindingMode: BindingMode.TwoWay);

    /// <summary>
    /// 定义 <see cref="PrimaryButtonText"/> 属性.
    /// </summary>
    public static readonly StyledProperty<string?> PrimaryButtonTextProperty =
        AvaloniaProperty.Register<PromptBox, string?>(nameof(PrimaryButtonText));

    /// <summary>
    /// 定义 <see cref="SecondaryButtonText"/> 属性.
    /// </summary>
    public static readonly StyledProperty<string?> SecondaryButtonTextProperty =
        AvaloniaProperty.Register<PromptBox, string?>(nameof(SecondaryButtonText));

    /// <summary>
    /// 定义 <see cref="IsPrimaryButtonDefault"/> 属性.
    /// </summary>
    public static readonly StyledProperty<bool> IsPrimaryButtonDefaultProperty =
        AvaloniaProperty.Register<PromptBox, bool>(nameof(IsPrimaryButtonDefault));

    /// <summary>
    /// 定义 <see cref="IsPrimaryButtonCancel"/> 属性.
    /// </summary>
    public static readonly StyledProperty<bool> IsPrimaryButtonCancelProperty =
        AvaloniaProperty.Register<PromptBox, bool>(nameof(IsPrimaryButtonCancel));

    /// <summary>
    /// 定义 <see cref="IsSecondaryButtonDefault"/> 属性.
    /// </summary>
    public static readonly StyledProperty<bool> IsSecondaryButtonDefaultProperty =
        AvaloniaProperty.Register<PromptBox, bool>(nameof(IsSecondaryButtonDefault));

    /// <summary>
    /// 定义 <see cref="IsSecondaryButtonCancel"/> 属性.
    /// </summary>
    public static readonly StyledProperty<bool> IsSecondaryButtonCancelProperty =
        AvaloniaProperty.Register<PromptBox, bool>(nameof(IsSecondaryButtonCancel));

    /// <summary>
    /// 定义 <see cref="IsCloseButtonDefault"/> 属性.
    /// </summary>
    public static readonly StyledProperty<bool> IsCloseButtonDefaultProperty =
        AvaloniaProperty.Register<PromptBox, bool>(nameof(IsCloseButtonDefault));

    /// <summary>
    /// 定义 <see cref="IsCloseButtonCancel"/> 属性.
    /// </summary>
    public static readonly StyledProperty<bool> IsCloseButtonCancelProperty =
        AvaloniaProperty.Register<PromptBox, bool>(nameof(IsCloseButtonCancel));

    /// <summary>
    /// 定义 <see cref="IsCloseButtonVisible"/> 属性.
    /// </summary>
    public static readonly StyledProperty<bool> IsCloseButtonVisibleProperty =
        AvaloniaProperty.Register<PromptBox, bool>(nameof(IsCloseButtonVisible), true);

    /// <summary>
    /// 定义 <see cref="Layout"/> 属性.
    /// </summary>
    public static readonly StyledProperty<PromptBoxLayout> LayoutProperty =
        AvaloniaProperty.Register<PromptBox, PromptBoxLayout>(nameof(Layout));

    /// <summary>
    /// 定义 <see cref="SpaceBetweenButtons"/> 属性.
    /// </summary>
    public static readonly StyledProperty<double> SpaceBetweenButtonsProperty =
        AvaloniaProperty.Register<PromptBox, double>(nameof(SpaceBetweenButtons), 12d);

    /// <summary>
    /// 定义 <see cref="LineHeight"/> 属性.
    /// </summary>
    public static readonly StyledProperty<double> LineHeightProperty =
        TextBlock.LineHeightProperty.AddOwner<PromptBox>();

    /// <summary>
    /// 定义 <see cref="TextTrimming"/> 属性.
    /// </summary>
    public static readonly StyledProperty<TextTrimming> TextTrimmingProperty =
        TextBlock.TextTrimmingProperty.AddOwner<PromptBox>();

    /// <summary>
    /// 定义 <see cref="TextWrapping"/> 属性.
    /// </summary>
    public static readonly StyledProperty<TextWrapping> TextWrappingProperty =
        TextBlock.TextWrappingProperty.AddOwner<PromptBox>();

    /// <summary>
    /// 定义 <see cref="TextAlignment"/> 属性.
    /// </summary>
    public static readonly StyledProperty<TextAlignment> TextAlignmentProperty =
        TextBlock.TextAlignmentProperty.AddOwner<PromptBox>();

    private Avalonia.Controls.Button? _closeButton;
    private Avalonia.Controls.Button? _primaryButton;
    private Avalonia.Controls.Button? _secondaryButton;

    /// <summary>
    /// 点击关闭按钮时发生.
    /// </summary>
    public event EventHandler<RoutedEventArgs>? CloseButtonClick;

    /// <summary>
    /// 点击主按钮时发生.
    /// </summary>
    public event EventHandler<RoutedEventArgs>? PrimaryButtonClick;

    /// <summary>
    /// 点击次按钮时发生.
    /// </summary>
    public event EventHandler<RoutedEventArgs>? SecondaryButtonClick;

    /// <summary>
    /// 获取或设置提示框的标题
    /// </summary>
    public string? Title
    {
        get => GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    /// <summary>
    /// 获取或设置标题的字体颜色画刷
    /// </summary>
    public IBrush? TitleForeground
    {
        get => GetValue(TitleForegroundProperty);
        set => SetValue(TitleForegroundProperty, value);
    }

    /// <summary>
    /// 获取或设置标题前的图标; null 时不显示图标
    /// </summary>
    public IImage? Icon
    {
        get => GetValue(IconProperty);
        set => SetValue(IconProperty, value);
    }

    /// <summary>
    /// 获取或设置图标的宽度
    /// </summary>
    public double IconWidth
    {
        get => GetValue(IconWidthProperty);
        set => SetValue(IconWidthProperty, value);
    }

    /// <summary>
    /// 获取或设置图标的高度
    /// </summary>
    public double IconHeight
    {
        get => GetValue(IconHeightProperty);
        set => SetValue(IconHeightProperty, value);
    }

    /// <summary>
    /// 获取或设置图标的拉伸方式
    /// </summary>
    public Stretch IconStretch
    {
        get => GetValue(IconStretchProperty);
        set => SetValue(IconStretchProperty, value);
    }

    /// <summary>
    /// 获取或设置按钮区左侧复选框的文本
    /// </summary>
    public string? ExtensionConfigText
    {
        get => GetValue(ExtensionConfigTextProperty);
        set => SetValue(ExtensionConfigTextProperty, value);
    }

    /// <summary>
    /// 获取或设置按钮区左侧复选框是否可见
    /// </summary>
    public bool IsExtensionConfigCheckBoxVisible
    {
        get => GetValue(IsExtensionConfigCheckBoxVisibleProperty);
        set => SetValue(IsExtensionConfigCheckBoxVisibleProperty, value);
    }

    /// <summary>
    /// 获取或设置按钮区左侧复选框是否选中; 模板以双向绑定写回用户的选择
    /// </summary>
    public bool IsExtensionConfigCheckBoxChecked
    {
        get => GetValue(IsExtensionConfigCheckBoxCheckedProperty);
        set => SetValue(IsExtensionConfigCheckBoxCheckedProperty, value);
    }

    /// <summary>
    /// 获取或设置主按钮的文本
    /// </summary>
    public string? PrimaryButtonText
    {
        get => GetValue(PrimaryButtonTextProperty);
        set => SetValue(PrimaryButtonTextProperty, value);
    }

    /// <summary>
    /// 获取或设置次按钮的文本
    /// </summary>
    public string? SecondaryButtonText
    {
        get => GetValue(SecondaryButtonTextProperty);
        set => SetValue(SecondaryButtonTextProperty, value);
    }

    /// <summary>
    /// 获取或设置回车键是否点击主按钮
    /// </summary>
    public bool IsPrimaryButtonDefault
    {
        get => GetValue(IsPrimaryButtonDefaultProperty);
        set => SetValue(IsPrimaryButtonDefaultProperty, value);
    }

    /// <summary>
    /// 获取或设置 Esc 键是否点击主按钮
    /// </summary>
    public bool IsPrimaryButtonCancel
    {
        get => GetValue(IsPrimaryButtonCancelProperty);
        set => SetValue(IsPrimaryButtonCancelProperty, value);
    }

    /// <summary>
    /// 获取或设置回车键是否点击次按钮
    /// </summary>
    public bool IsSecondaryButtonDefault
    {
        get => GetValue(IsSecondaryButtonDefaultProperty);
        set => SetValue(IsSecondaryButtonDefaultProperty, value);
    }

    /// <summary>
    /// 获取或设置 Esc 键是否点击次按钮
    /// </summary>
    public bool IsSecondaryButtonCancel
    {
        get => GetValue(IsSecondaryButtonCancelProperty);
        set => SetValue(IsSecondaryButtonCancelProperty, value);
    }

    /// <summary>
    /// 获取或设置回车键是否点击关闭按钮
    /// </summary>
    public bool IsCloseButtonDefault
    {
        get => GetValue(IsCloseButtonDefaultProperty);
        set => SetValue(IsCloseButtonDefaultProperty, value);
    }

    /// <summary>
    /// 获取或设置 Esc 键是否点击关闭按钮
    /// </summary>
    public bool IsCloseButtonCancel
    {
        get => GetValue(IsCloseButtonCancelProperty);
        set => SetValue(IsCloseButtonCancelProperty, value);
    }

    /// <summary>
    /// 获取或设置关闭按钮是否可见
    /// </summary>
    public bool IsCloseButtonVisible
    {
        get => GetValue(IsCloseButtonVisibleProperty);
        set => SetValue(IsCloseButtonVisibleProperty, value);
    }

    /// <summary>
    /// 获取或设置主次按钮的排列
    /// </summary>
    public PromptBoxLayout Layout
    {
        get => GetValue(LayoutProperty);
        set => SetValue(LayoutProperty, value);
    }

    /// <summary>
    /// 获取或设置主次按钮之间的间距
    /// </summary>
    public double SpaceBetweenButtons
    {
        get => GetValue(SpaceBetweenButtonsProperty);
        set => SetValue(SpaceBetweenButtonsProperty, value);
    }

    /// <summary>
    /// 获取或设置内容文本的行高
    /// </summary>
    public double LineHeight
    {
        get => GetValue(LineHeightProperty);
        set => SetValue(LineHeightProperty, value);
    }

    /// <summary>
    /// 获取或设置内容文本溢出时如何修剪
    /// </summary>
    public TextTrimming TextTrimming
    {
        get => GetValue(TextTrimmingProperty);
        set => SetValue(TextTrimmingProperty, value);
    }

    /// <summary>
    /// 获取或设置内容文本的换行方式
    /// </summary>
    public TextWrapping TextWrapping
    {
        get => GetValue(TextWrappingProperty);
        set => SetValue(TextWrappingProperty, value);
    }

    /// <summary>
    /// 获取或设置内容文本的对齐方式
    /// </summary>
    public TextAlignment TextAlignment
    {
        get => GetValue(TextAlignmentProperty);
        set => SetValue(TextAlignmentProperty, value);
    }

    /// <summary>
    /// 获取或设置标题的字号
    /// </summary>
    public double TitleFontSize
    {
        get => GetValue(TitleFontSizeProperty);
        set => SetValue(TitleFontSizeProperty, value);
    }

    /// <summary>
    /// 获取或设置标题的外边距
    /// </summary>
    public Thickness TitleMargin
    {
        get => GetValue(TitleMarginProperty);
        set => SetValue(TitleMarginProperty, value);
    }

    /// <summary>
    /// 获取或设置标题的字重
    /// </summary>
    public FontWeight TitleFontWeight
    {
        get => GetValue(TitleFontWeightProperty);
        set => SetValue(TitleFontWeightProperty, value);
    }

    /// <summary>
    /// 获取或设置内容的外边距
    /// </summary>
    public Thickness ContentMargin
    {
        get => GetValue(ContentMarginProperty);
        set => SetValue(ContentMarginProperty, value);
    }

    /// <summary>
    /// 获取或设置图标的边距
    /// </summary>
    public Thickness IconMargin
    {
        get => GetValue(IconMarginProperty);
        set => SetValue(IconMarginProperty, value);
    }

    /// <summary>
    /// 获取或设置按钮区的外边距
    /// </summary>
    public Thickness ButtonAreaMargin
    {
        get => GetValue(ButtonAreaMarginProperty);
        set => SetValue(ButtonAreaMarginProperty, value);
    }

    /// <summary>
    /// 获取或设置关闭按钮的外边距
    /// </summary>
    public Thickness CloseButtonMargin
    {
        get => GetValue(CloseButtonMarginProperty);
        set => SetValue(CloseButtonMarginProperty, value);
    }

    /// <summary>
    /// Moves the click handlers from the buttons of the previous template to those of the new one.
    /// </summary>
    protected override void OnApplyTemplate(TemplateAppliedEventArgs e)
    {
        base.OnApplyTemplate(e);
        _closeButton = Attach(_closeButton, e.NameScope.Find<Avalonia.Controls.Button>("PART_CloseButton"), OnCloseButtonClick);
        _primaryButton = Attach(_primaryButton, e.NameScope.Find<Avalonia.Controls.Button>("PART_PrimaryButton"), OnPrimaryButtonClick);
        _secondaryButton = Attach(_secondaryButton, e.NameScope.Find<Avalonia.Controls.Button>("PART_SecondaryButton"), OnSecondaryButtonClick);
    }

    private static Avalonia.Controls.Button? Attach(Avalonia.Controls.Button? old, Avalonia.Controls.Button? button, EventHandler<RoutedEventArgs> handler)
    {
        if (old != null)
            old.Click -= handler;
        if (button != null)
            button.Click += handler;
        return button;
    }

    private void OnCloseButtonClick(object? sender, RoutedEventArgs e) => CloseButtonClick?.Invoke(this, e);

    private void OnPrimaryButtonClick(object? sender, RoutedEventArgs e) => PrimaryButtonClick?.Invoke(this, e);

    private void OnSecondaryButtonClick(object? sender, RoutedEventArgs e) => SecondaryButtonClick?.Invoke(this, e);
}
