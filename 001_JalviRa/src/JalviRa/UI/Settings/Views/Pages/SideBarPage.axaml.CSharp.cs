/*
 * Builds the sidebar settings page entirely in code. It creates three parts: a card for choosing
 * between normal and simple mode, a live mock-up of the sidebar, and a scrolling settings card
 * that holds mini-app lists, feature switches and a restore button. Almost every control reads its
 * state from data-context properties through bindings. Most visibility depends on whether
 * `Generation` equals `IwbGeneration.Generation8` and on `IsSimpleMode`. Named controls are
 * registered in one `NameScope`, which `ElementName` bindings use and which is attached to the
 * page and completed only after the whole tree exists. Small static helpers build the repeated
 * pieces: bitmaps, resource lookups, separators, switch rows and the expand-icon animation.
 */
using System;
using System.Globalization;
using Avalonia;
using Avalonia.Animation;
using Avalonia.Controls;
using Avalonia.Controls.Documents;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using Avalonia.Styling;
using JalviRa.Localizations;
using JalviRa.UI.Controls;
using JalviRa.UI.Settings.ViewModels;
using JalviRa.Utils;
using JalviRa.Utils.Converters;

namespace JalviRa.UI.Settings.Views.Pages;

/// <summary>
/// 侧边栏设置页面
/// </summary>
public partial class SideBarPage : UserControl, IDisposable
{
    /// <summary>
    /// Fills `page` with its resources, styles and control tree. Event handlers are hooked to the
    /// page's own methods. `serviceProvider` is passed to each deferred factory so that templates
    /// and resources built later can resolve markup services. The statements run top to bottom, and
    /// some of that order matters: resources must be added before `FindPageResource` reads them,
    /// and the name scope must be attached and completed last.
    /// </summary>
    private static void PopulateLayout(IServiceProvider serviceProvider, SideBarPage page)
    {
        // A single scope is shared by every `Register` call and every `CreateElementBinding` call
        // in this method. It becomes the page's scope at the end of the method.
        var nameScope = new NameScope();

        // Each deferred entry is built the first time its key is looked up, not here. These keys
        // must exist before the `FindPageResource` calls further down, which read
        // `SchoolInfoToClassroomNameConverter` and `Image.Settings`.
        page.Resources.AddDeferred("SchoolInfoToClassroomNameConverter", XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<object>(XamlClosure_25.Build_1, serviceProvider));
        page.Resources.AddDeferred("ZeroToTrueConverter", XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<object>(XamlClosure_25.Build_2, serviceProvider));
        page.Resources.AddDeferred("OneToTrueConverter", XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<object>(XamlClosure_25.Build_3, serviceProvider));
        page.Resources.AddDeferred("Image.Settings", XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<object>(XamlClosure_25.Build_4, serviceProvider));
        page.Resources.AddDeferred("Image.PcTip", XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<object>(XamlClosure_25.Build_5, serviceProvider));
        page.Resources.AddDeferred("Image.AndroidTip", XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<object>(XamlClosure_25.Build_6, serviceProvider));

        // Adds a prebuilt style object, built from a root service provider derived from
        // `serviceProvider`, ahead of the styles defined inline below.
        page.Styles.Add((IStyle)CompiledAvaloniaXaml.agy.ide(XamlIlRuntimeHelpers.CreateRootServiceProviderV3(serviceProvider)));

        // The style applies only to `CustomRadioButton` instances carrying the `Normal` class. It
        // gives them a transparent background and a deferred template. When a button is checked,
        // its template's `OuterEllipse` gets a blue stroke and `CheckGlyph` is made visible.
        page.Styles.Add(new Style(x => x.OfType<CustomRadioButton>().Class("Normal"))
        {
            Setters =
            {
                new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(0x00FFFFFF)),
                new Setter(TemplatedControl.TemplateProperty, new ControlTemplate
                {
                    TargetType = typeof(CustomRadioButton),
                    Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(XamlClosure_25.Build_7, serviceProvider)
                })
            },
            Children =
            {
                new Style(x => x.Nesting().Class(":checked").Template().OfType<Ellipse>().Name("OuterEllipse"))
                {
                    Setters = { new Setter(Shape.StrokeProperty, new ImmutableSolidColorBrush(0xFF1D70F2)) }
                },
                new Style(x => x.Nesting().Class(":checked").Template().OfType<Ellipse>().Name("CheckGlyph"))
                {
                    Setters = { new Setter(Visual.IsVisibleProperty, true) }
                }
            }
        });

        // Every `SolidColorImageControl` on the page gets a dark brush by default and switches to
        // a light brush while pressed. The nested `:pressed` style overrides the outer setter only
        // while that pseudo-class is set.
        page.Styles.Add(new Style(x => x.OfType<SolidColorImageControl>())
        {
            Setters = { new Setter(SolidColorImageControl.BrushProperty, new ImmutableSolidColorBrush(0xFF1C1D1E)) },
            Children =
            {
                new Style(x => x.Nesting().Class(":pressed"))
                {
                    Setters = { new Setter(SolidColorImageControl.BrushProperty, new ImmutableSolidColorBrush(0xFFE9EBED)) }
                }
            }
        });

        // Restyles every `FlyoutPresenter` on the page: white background, dark text, padding of 16
        // horizontally and 12 vertically, corner radius 8, no border, and a replaced template.
        page.Styles.Add(new Style(x => x.OfType<FlyoutPresenter>())
        {
            Setters =
            {
                new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(0xFFFFFFFF)),
                new Setter(TemplatedControl.ForegroundProperty, new ImmutableSolidColorBrush(0xFF1C1D1E)),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(16, 12, 16, 12)),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                new Setter(TemplatedControl.TemplateProperty, new ControlTemplate
                {
                    Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(XamlClosure_25.Build_8, serviceProvider)
                })
            }
        });

        // Layout of the root grid: row 0 is sized to its content, row 1 takes the remaining height
        // and row 2 is sized to its content. Column 0 stretches and column 1 is sized to its
        // content. The preview fills rows 1–2 of column 0. The 540-wide main card sits in row 1 of
        // column 1 and the restore card in row 2 of column 1.
        var rootGrid = new Grid
        {
            RowDefinitions = new RowDefinitions("Auto,*,Auto"),
            ColumnDefinitions = new ColumnDefinitions("*,Auto"),
            Margin = new Thickness(24)
        };
        page.Content = rootGrid;

        // 侧边栏样式
        var styleCard = new Border { Margin = new Thickness(0, 0, 0, 16) };
        styleCard.Classes.Add("Card");
        Grid.SetRow(styleCard, 0);
        Grid.SetColumn(styleCard, 0);
        // Spanning both columns lets the mode selector run across the full width above the preview
        // and the settings card.
        Grid.SetColumnSpan(styleCard, 2);
        // The mode selector appears only when `Generation` equals `Generation8`.
        // `ObjectConverters.Equal` compares the bound value with `ConverterParameter`.
        styleCard.Bind(Visual.IsVisibleProperty, new Binding("Generation") { Converter = ObjectConverters.Equal, ConverterParameter = IwbGeneration.Generation8, FallbackValue = "False" });
        rootGrid.Children.Add(styleCard);

        // The two mode buttons have no group name. Their checked states stay opposite because one
        // binds to `!IsSimpleMode` and the other to `IsSimpleMode`. The actual mode change is left
        // to the click handlers.
        var normalModeButton = new CustomRadioButton { Name = "NormalModeButton", Content = "常规模式" };
        normalModeButton.Classes.Add("Normal");
        // The leading `!` negates the bound value: when `IsSimpleMode` is false, this button shows
        // as checked.
        normalModeButton.Bind(ToggleButton.IsCheckedProperty, new Binding("!IsSimpleMode"));
        normalModeButton.Click += page.NormalModeButton_OnClick;
        nameScope.Register("NormalModeButton", normalModeButton);

        var simpleModeButton = new CustomRadioButton { Name = "SimpleModeButton", Content = "简洁模式" };
        simpleModeButton.Classes.Add("Normal");
        simpleModeButton.Bind(ToggleButton.IsCheckedProperty, new Binding("IsSimpleMode"));
        simpleModeButton.Click += page.SimpleModeButton_OnClick;
        nameScope.Register("SimpleModeButton", simpleModeButton);

        var modeButtonsPanel = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            HorizontalAlignment = HorizontalAlignment.Right,
            Spacing = 16,
            Children = { normalModeButton, simpleModeButton }
        };

        // Each setting row is a `SettingItem` border holding a one-cell grid. The title text and
        // the right-aligned control overlap in that cell and are separated only by their
        // alignment.
        var styleItem = new Border
        {
            Child = new Grid { Children = { new TextBlock { Text = "侧边栏样式" }, modeButtonsPanel } }
        };
        styleItem.Classes.Add("SettingItem");
        styleCard.Child = new StackPanel { Children = { styleItem } };

        // 预览
        var previewBorder = new Border
        {
            CornerRadius = new CornerRadius(8),
            Background = new ImageBrush
            {
                Source = LoadPreviewBitmap("/Assets/UI/SettingSideBar/SideBarPreviewBackground.png"),
                Stretch = Stretch.Fill
            }
        };
        // Spanning rows 1 and 2 makes the preview as tall as the main card and the restore card
        // stacked beside it.
        Grid.SetRow(previewBorder, 1);
        Grid.SetColumn(previewBorder, 0);
        Grid.SetRowSpan(previewBorder, 2);
        // The whole preview is hidden in simple mode, together with the main card and the restore
        // card, which use the same negated binding.
        previewBorder.Bind(Visual.IsVisibleProperty, new Binding("!IsSimpleMode"));
        rootGrid.Children.Add(previewBorder);

        var previewGrid = new Grid();
        previewBorder.Child = previewGrid;
        previewGrid.Children.Add(new TextBlock
        {
            Text = "预览",
            FontSize = 16,
            LineHeight = 24,
            Foreground = new ImmutableSolidColorBrush(0xFFFFFFFF),
            Margin = new Thickness(24, 20, 24, 20)
        });

        // The viewbox scales the preview content to a fixed width aligned to the right. The width
        // is 304 normally and 240 when the `IsGeneration8` class is present, because the nested
        // class style overrides the outer setter.
        var previewViewbox = new Viewbox
        {
            Name = "PreviewViewbox",
            Margin = new Thickness(0, 0, 8, 0),
            HorizontalAlignment = HorizontalAlignment.Right
        };
        nameScope.Register("PreviewViewbox", previewViewbox);
        // `BindClass` adds or removes the `IsGeneration8` class as the generation comparison
        // changes, which switches the width style defined just below.
        previewViewbox.BindClass("IsGeneration8", new Binding("Generation") { Converter = ObjectConverters.Equal, ConverterParameter = IwbGeneration.Generation8 }, null);
        previewViewbox.Styles.Add(new Style(x => x.OfType<Viewbox>().Name("PreviewViewbox"))
        {
            Setters = { new Setter(Layoutable.WidthProperty, 304d) },
            Children =
            {
                new Style(x => x.Nesting().Class("IsGeneration8"))
                {
                    Setters = { new Setter(Layoutable.WidthProperty, 240d) }
                }
            }
        });
        previewGrid.Children.Add(previewViewbox);

        var previewStack = new StackPanel { Spacing = 6 };
        previewViewbox.Child = previewStack;

        // A dark, rounded 240-wide mock-up of the sidebar. Its grid rows hold, from top to bottom:
        // the header, the AI images, the mini-app icons, the paging dots and the Generation8
        // settings images.
        var sideBarPreviewBorder = new Border
        {
            Width = 240,
            VerticalAlignment = VerticalAlignment.Center,
            CornerRadius = new CornerRadius(12),
            Padding = new Thickness(12, 2, 12, 12),
            Background = new ImmutableSolidColorBrush(0xFF22252B)
        };
        previewStack.Children.Add(sideBarPreviewBorder);

        var sideBarPreviewGrid = new Grid { RowDefinitions = new RowDefinitions("Auto,Auto,Auto,Auto,Auto") };
        sideBarPreviewBorder.Child = sideBarPreviewGrid;

        var headerGrid = new Grid();
        sideBarPreviewGrid.Children.Add(headerGrid);

        var headerInfoGrid = new Grid
        {
            HorizontalAlignment = HorizontalAlignment.Left,
            VerticalAlignment = VerticalAlignment.Top,
            Margin = new Thickness(0, 8, 0, 8)
        };
        headerGrid.Children.Add(headerInfoGrid);

        // The default title text comes from the current localization object, so it follows
        // `Lang.Current` rather than the data context.
        var defaultTitleText = new TextBlock();
        defaultTitleText.Bind(TextBlock.TextProperty, new Binding("MainSettingSideBar.EasiNotification") { Source = Lang.Current });
        defaultTitleText.Foreground = new ImmutableSolidColorBrush(0xFFFFFFFF);
        defaultTitleText.LineHeight = 12;
        defaultTitleText.FontSize = 8;
        // The default title shows exactly when `SchoolInfoPanel` is hidden: the panel's
        // `IsVisible` is read through the name scope and inverted. The panel is registered a few
        // lines later, so this binding relies on looking the name up in the shared scope, not on
        // the control already existing.
        var schoolInfoHiddenBinding = CreateElementBinding(nameScope, "SchoolInfoPanel", "IsVisible");
        schoolInfoHiddenBinding.Converter = BoolConverters.Not;
        defaultTitleText.Bind(Visual.IsVisibleProperty, schoolInfoHiddenBinding);
        headerInfoGrid.Children.Add(defaultTitleText);

        var schoolInfoPanel = new StackPanel { Name = "SchoolInfoPanel", Orientation = Orientation.Vertical };
        nameScope.Register("SchoolInfoPanel", schoolInfoPanel);
        // The panel's visibility is driven by `IsSchoolInfoVisible`. Through the binding above, it
        // also decides whether the default title appears in its place.
        schoolInfoPanel.Bind(Visual.IsVisibleProperty, new Binding("IsSchoolInfoVisible") { TargetNullValue = "False" });
        headerInfoGrid.Children.Add(schoolInfoPanel);

        var schoolNameText = new TextBlock();
        schoolNameText.Bind(TextBlock.TextProperty, new Binding("SchoolInfo.Name") { FallbackValue = null });
        schoolNameText.Foreground = new ImmutableSolidColorBrush(0xFFFFFFFF);
        schoolNameText.LineHeight = 12;
        schoolNameText.FontSize = 8;
        schoolInfoPanel.Children.Add(schoolNameText);

        var classroomNameText = new TextBlock { Margin = new Thickness(0, 2, 0, 0), FontSize = 7 };
        // This brush key is not added on this page, so the lookup falls back to the application's
        // resources when the page does not hold it. If neither holds it, the `as` cast yields null
        // and the text keeps its default foreground.
        classroomNameText.Foreground = FindPageResource(page, "brush-text-gray-tertiary") as IBrush;
        // Binds the whole `SchoolInfo` object, not one of its members, so the converter taken from
        // the page resources above receives the complete object to derive the classroom line.
        classroomNameText.Bind(TextBlock.TextProperty, new Binding("SchoolInfo")
        {
            Mode = BindingMode.OneWay,
            Converter = FindPageResource(page, "SchoolInfoToClassroomNameConverter") as IValueConverter
        });
        schoolInfoPanel.Children.Add(classroomNameText);

        headerGrid.Children.Add(new Image
        {
            Source = FindPageResource(page, "Image.Settings") as IImage,
            Stretch = Stretch.None,
            HorizontalAlignment = HorizontalAlignment.Right,
            VerticalAlignment = VerticalAlignment.Top,
            Margin = new Thickness(0, 8, 0, 0)
        });

        // The AI row is shown when either observation or the display assistant is enabled
        // (`BoolConverters.Or`). If a binding fails, the fallback of false hides the row.
        var aiPreviewGrid = new Grid();
        Grid.SetRow(aiPreviewGrid, 1);
        aiPreviewGrid.Bind(Visual.IsVisibleProperty, new MultiBinding
        {
            Converter = BoolConverters.Or,
            FallbackValue = false,
            Bindings =
            {
                new Binding("IsEasiObservationEnabled"),
                new Binding("IsAIDisplayAssistantEnabled")
            }
        });
        sideBarPreviewGrid.Children.Add(aiPreviewGrid);

        var aiDisplayAssistantImage = new Image { Source = LoadPreviewBitmap("/Assets/UI/SettingSideBar/AIDisplayAssistant.png") };
        // The two images share one grid cell. The observation image is added later and is
        // therefore drawn on top. The assistant image's opacity is computed from two inputs,
        // observation being off and the assistant being on, so it is driven separately from the
        // observation image above it.
        aiDisplayAssistantImage.Bind(Visual.OpacityProperty, new MultiBinding
        {
            Converter = (IMultiValueConverter)FuncValueConverters.AllToDoubleConverter,
            FallbackValue = 0d,
            Bindings =
            {
                new Binding("!IsEasiObservationEnabled"),
                new Binding("IsAIDisplayAssistantEnabled")
            }
        });
        aiPreviewGrid.Children.Add(aiDisplayAssistantImage);

        // The observation image's opacity follows `IsEasiObservationEnabled` through a
        // bool-to-double converter.
        var easiObservationImage = new Image { Source = LoadPreviewBitmap("/Assets/UI/SettingSideBar/EasiObservation.png") };
        easiObservationImage.Bind(Visual.OpacityProperty, new Binding("IsEasiObservationEnabled")
        {
            Converter = (IValueConverter)FuncValueConverters.BoolToDoubleConverter,
            FallbackValue = "0"
        });
        aiPreviewGrid.Children.Add(easiObservationImage);

        // Preview of the sidebar's mini-app icons, built from `PreviewMiniApps`. Clipping keeps
        // items that do not fit out of the rest of the mock-up.
        var sideBarItemsControl = new ItemsControl { Name = "SideBarItemsControl" };
        Grid.SetRow(sideBarItemsControl, 2);
        nameScope.Register("SideBarItemsControl", sideBarItemsControl);
        sideBarItemsControl.Bind(ItemsControl.ItemsSourceProperty, new Binding("PreviewMiniApps"));
        sideBarItemsControl.Margin = new Thickness(0, 4, 0, 4);
        sideBarItemsControl.ClipToBounds = true;
        // The panel and item template come from deferred factories. They are created for each
        // items control when it needs them, not shared as one instance.
        sideBarItemsControl.ItemsPanel = (ITemplate<Panel>)new ItemsPanelTemplate
        {
            Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(XamlClosure_25.Build_9, serviceProvider)
        };
        sideBarItemsControl.DataTemplates.Add(new DataTemplate
        {
            DataType = typeof(SettingsMiniAppViewModel),
            Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(XamlClosure_25.Build_10, serviceProvider)
        });
        sideBarPreviewGrid.Children.Add(sideBarItemsControl);

        // Shares row 2 with the icon list and takes its place as a placeholder image when
        // `AddedMiniApps.Count` is zero.
        var noMiniAppImage = new Image { Source = LoadPreviewBitmap("/Assets/UI/SettingSideBar/SideBarNoMiniApp.png") };
        Grid.SetRow(noMiniAppImage, 2);
        noMiniAppImage.Bind(Visual.IsVisibleProperty, new Binding("AddedMiniApps.Count")
        {
            Converter = (IValueConverter)FuncValueConverters.CountIsZeroConverter
        });
        sideBarPreviewGrid.Children.Add(noMiniAppImage);

        // Page-indicator dots, 8 high, shown when `IsPreviewPagingVisible` is set. Selecting a dot
        // raises the page's selection handler. The dots are laid out horizontally by the nested
        // `StackPanel` style, and each item's template is replaced through `ItemContainerTheme`.
        var ellipseListBox = new ListBox { Height = 8 };
        Grid.SetRow(ellipseListBox, 3);
        ellipseListBox.Bind(Visual.IsVisibleProperty, new Binding("IsPreviewPagingVisible") { FallbackValue = "False" });
        ellipseListBox.Name = "EllipseListBox";
        nameScope.Register("EllipseListBox", ellipseListBox);
        ellipseListBox.HorizontalAlignment = HorizontalAlignment.Center;
        ellipseListBox.VerticalAlignment = VerticalAlignment.Bottom;
        ellipseListBox.Margin = new Thickness(0, 2, 0, 2);
        ellipseListBox.Background = new ImmutableSolidColorBrush(0x00FFFFFF);
        ellipseListBox.SelectionChanged += page.EllipseListBox_OnSelectionChanged;
        ellipseListBox.Template = new ControlTemplate
        {
            TargetType = typeof(ListBox),
            Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(XamlClosure_25.Build_11, serviceProvider)
        };
        ellipseListBox.Styles.Add(new Style(x => x.OfType<ListBox>().Template().OfType<StackPanel>())
        {
            Setters = { new Setter(StackPanel.OrientationProperty, Orientation.Horizontal) }
        });
        // Each dot container gets a margin of 1 on each side and a custom template. Its
        // `Rectangle` is raised to full opacity while the item is selected, so the current page
        // stands out from the others.
        ellipseListBox.ItemContainerTheme = new ControlTheme(typeof(ListBoxItem))
        {
            Setters =
            {
                new Setter(Layoutable.MarginProperty, new Thickness(1, 0, 1, 0)),
                new Setter(TemplatedControl.TemplateProperty, new ControlTemplate
                {
                    TargetType = typeof(ListBoxItem),
                    Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(XamlClosure_25.Build_12, serviceProvider)
                })
            },
            Children =
            {
                new Style(x => x.Nesting().Class(":selected").Template().OfType<Rectangle>())
                {
                    Setters = { new Setter(Visual.OpacityProperty, 1d) }
                }
            }
        };
        sideBarPreviewGrid.Children.Add(ellipseListBox);

        // The padding of -12.5 lets the content run 12.5 below the border, and `ClipToBounds` cuts
        // that part off. This equals one separator: a height of 0.5 plus margins of 6 above and 6
        // below. As a result, a trailing separator after the last image is not shown.
        var settingsPreviewBorder = new Border
        {
            Padding = new Thickness(0, 0, 0, -12.5),
            ClipToBounds = true
        };
        Grid.SetRow(settingsPreviewBorder, 4);
        settingsPreviewBorder.Bind(Visual.IsVisibleProperty, new Binding("Generation") { Converter = ObjectConverters.Equal, ConverterParameter = IwbGeneration.Generation8 });
        sideBarPreviewGrid.Children.Add(settingsPreviewBorder);

        var settingsPreviewPanel = new StackPanel();
        settingsPreviewBorder.Child = settingsPreviewPanel;

        // Each settings image is followed by a separator bound to the same condition, so a hidden
        // image takes its separator with it.
        var basicSettingsImage = new Image { Source = LoadPreviewBitmap("/Assets/UI/SettingSideBar/BasicSettings.png") };
        basicSettingsImage.Bind(Visual.IsVisibleProperty, new Binding("IsBasicSettingsEnabled") { FallbackValue = "False" });
        settingsPreviewPanel.Children.Add(basicSettingsImage);
        settingsPreviewPanel.Children.Add(CreatePreviewSeparator(new Binding("IsBasicSettingsEnabled")));

        // The IoT image is named so that its separator can follow the image's computed
        // `IsVisible`. That visibility comes from a multi-binding that requires both
        // `IsIotSettingsEnabled` and `IsIotSupported`.
        var iotSettingPreviewImage = new Image { Name = "IotSettingPreviewImage" };
        nameScope.Register("IotSettingPreviewImage", iotSettingPreviewImage);
        iotSettingPreviewImage.Source = LoadPreviewBitmap("/Assets/UI/SettingSideBar/IotSettings.png");
        iotSettingPreviewImage.Bind(Visual.IsVisibleProperty, new MultiBinding
        {
            Converter = BoolConverters.And,
            Bindings =
            {
                new Binding("IsIotSettingsEnabled"),
                new Binding("IsIotSupported")
            }
        });
        settingsPreviewPanel.Children.Add(iotSettingPreviewImage);
        settingsPreviewPanel.Children.Add(CreatePreviewSeparator(CreateElementBinding(nameScope, "IotSettingPreviewImage", "IsVisible")));

        var processManagerImage = new Image { Source = LoadPreviewBitmap("/Assets/UI/SettingSideBar/ProcessManager.png") };
        processManagerImage.Bind(Visual.IsVisibleProperty, new Binding("IsProcessManagerEnabled") { FallbackValue = "False" });
        settingsPreviewPanel.Children.Add(processManagerImage);
        settingsPreviewPanel.Children.Add(CreatePreviewSeparator(new Binding("IsProcessManagerEnabled") { FallbackValue = "False" }));

        // A second dark card in the preview stack, placed 6 below the sidebar mock-up by the
        // stack's spacing. It shows the desktop file list image when `IsDesktopFileEnabled` is
        // set.
        var desktopFilePreviewBorder = new Border
        {
            Width = 240,
            VerticalAlignment = VerticalAlignment.Center,
            CornerRadius = new CornerRadius(12),
            Padding = new Thickness(12),
            Background = new ImmutableSolidColorBrush(0xFF22252B)
        };
        desktopFilePreviewBorder.Bind(Visual.IsVisibleProperty, new Binding("IsDesktopFileEnabled") { FallbackValue = "False" });
        desktopFilePreviewBorder.Child = new Image { Source = LoadPreviewBitmap("/Assets/UI/SettingSideBar/DesktopFileList.png") };
        previewStack.Children.Add(desktopFilePreviewBorder);

        // 设置主面板
        var mainPagePanel = new Border { Name = "MainPagePanel" };
        nameScope.Register("MainPagePanel", mainPagePanel);
        mainPagePanel.Classes.Add("Card");
        // The main settings card sits in row 1, column 1 with a fixed width of 540 and a 16 gap on
        // its left. It clips its content and is hidden in simple mode.
        Grid.SetRow(mainPagePanel, 1);
        Grid.SetColumn(mainPagePanel, 1);
        mainPagePanel.Width = 540;
        mainPagePanel.Margin = new Thickness(16, 0, 0, 0);
        mainPagePanel.ClipToBounds = true;
        mainPagePanel.Bind(Visual.IsVisibleProperty, new Binding("!IsSimpleMode"));
        rootGrid.Children.Add(mainPagePanel);

        // The scroll viewer scrolls vertically only, and its scroll bar appears only when the
        // content overflows.
        var mainPageScrollViewer = new ScrollViewer { Name = "MainPageScrollViewer" };
        nameScope.Register("MainPageScrollViewer", mainPageScrollViewer);
        mainPageScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
        mainPageScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
        // The -24 margin widens the viewer by 24 on each side, and the matching +24 padding keeps
        // the content where it would otherwise be. The scrollable area therefore reaches the
        // card's edges while the items stay aligned.
        mainPageScrollViewer.Margin = new Thickness(-24, 0, -24, 0);
        mainPageScrollViewer.Padding = new Thickness(24, 0, 24, 0);
        mainPageScrollViewer.Resources.AddDeferred("ScrollBarPanningThumbBackground", XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<object>(XamlClosure_25.Build_13, serviceProvider));
        mainPageScrollViewer.Resources.AddDeferred("ScrollBarThumbFillPointerOver", XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<object>(XamlClosure_25.Build_14, serviceProvider));
        mainPageScrollViewer.Resources.AddDeferred("ScrollBarThumbFillPressed", XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<object>(XamlClosure_25.Build_15, serviceProvider));
        // Makes scroll-bar thumbs transparent by default. The deferred `ScrollBar…` resources
        // above supply the colors for the panning, pointer-over and pressed states.
        mainPageScrollViewer.Styles.Add(new Style(x => x.OfType<Thumb>())
        {
            Setters = { new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(0x00FFFFFF)) }
        });
        // Turns off clipping on the content presenter, so content drawn outside the presenter, for
        // example during drag, is not cut there. The outer `MainPagePanel` still clips to the
        // card.
        mainPageScrollViewer.Styles.Add(new Style(x => x.OfType<ScrollContentPresenter>())
        {
            Setters = { new Setter(Visual.ClipToBoundsProperty, false) }
        });
        mainPagePanel.Child = mainPageScrollViewer;

        var desktopAssistantItem = new Border { Name = "DesktopAssistantItem" };
        nameScope.Register("DesktopAssistantItem", desktopAssistantItem);
        // A transparent brush, unlike a missing background, makes the whole area hit-testable.
        // Every `TextBlock` inside this item is centered vertically by the local style.
        desktopAssistantItem.Background = new ImmutableSolidColorBrush(0x00FFFFFF);
        desktopAssistantItem.Styles.Add(new Style(x => x.OfType<TextBlock>())
        {
            Setters = { new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center) }
        });
        mainPageScrollViewer.Content = desktopAssistantItem;

        var desktopAssistantPanel = new StackPanel();
        desktopAssistantItem.Child = desktopAssistantPanel;

        // 小工具标题栏
        var miniAppsHeaderGrid = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto"), Height = 64 };
        desktopAssistantPanel.Children.Add(miniAppsHeaderGrid);

        miniAppsHeaderGrid.Children.Add(new TextBlock
        {
            Text = "小工具",
            Foreground = new ImmutableSolidColorBrush(0xFF1C1D1E),
            FontSize = 16,
            LineHeight = 24
        });

        // This restore button and the expand toggle both sit in column 1 of the header. Their
        // visibility uses `NotEqual` and `Equal` against `Generation8`, so once `Generation` is
        // known only one of them shows.
        var headerRestoreButton = new CustomButton();
        Grid.SetColumn(headerRestoreButton, 1);
        headerRestoreButton.VerticalAlignment = VerticalAlignment.Center;
        headerRestoreButton.Content = "恢复默认";
        headerRestoreButton.Foreground = new ImmutableSolidColorBrush(0xFF1D70F2);
        headerRestoreButton.Background = new ImmutableSolidColorBrush(0x00FFFFFF);
        headerRestoreButton.Width = 56;
        headerRestoreButton.Height = 30;
        headerRestoreButton.Bind(Button.CommandProperty, new Binding("Restore"));
        headerRestoreButton.Click += page.RestoreButton_OnClick;
        // The button both runs the `Restore` command and raises the page's click handler. It is
        // visible only when `Generation` is not `Generation8`.
        headerRestoreButton.Bind(Visual.IsVisibleProperty, new Binding("Generation") { Converter = ObjectConverters.NotEqual, ConverterParameter = IwbGeneration.Generation8, FallbackValue = "False" });
        miniAppsHeaderGrid.Children.Add(headerRestoreButton);

        var miniAppsExpandToggleButton = new ToggleButton { Name = "MiniAppsExpandToggleButton" };
        Grid.SetColumn(miniAppsExpandToggleButton, 1);
        nameScope.Register("MiniAppsExpandToggleButton", miniAppsExpandToggleButton);
        miniAppsExpandToggleButton.VerticalAlignment = VerticalAlignment.Center;
        miniAppsExpandToggleButton.Bind(Visual.IsVisibleProperty, new Binding("Generation") { Converter = ObjectConverters.Equal, ConverterParameter = IwbGeneration.Generation8, FallbackValue = "False" });
        miniAppsExpandToggleButton.Background = new ImmutableSolidColorBrush(0x00FFFFFF);
        // Starts checked, so the mini-app lists are expanded when the page first opens.
        miniAppsExpandToggleButton.IsChecked = true;
        // The theme replaces the toggle's template with a bare `ContentPresenter` that carries
        // over only the content and background. It has no border or hover visuals, so the toggle
        // looks like its text and icon.
        miniAppsExpandToggleButton.Theme = new ControlTheme(typeof(ToggleButton))
        {
            Setters =
            {
                new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<ToggleButton>((button, _) => new ContentPresenter
                {
                    Name = "PART_ContentPresenter",
                    [!ContentPresenter.ContentProperty] = button[!ContentControl.ContentProperty],
                    [!ContentPresenter.BackgroundProperty] = button[!TemplatedControl.BackgroundProperty]
                }))
            }
        };
        // While the toggle is checked, the descendant `ExpandText` reads "收起" and `ExpandIcon`
        // rotates from 180 to 0 degrees. The `:unchecked` style below does the reverse, showing
        // "展开" and rotating from 0 to 180.
        miniAppsExpandToggleButton.Styles.Add(new Style(x => x.OfType<ToggleButton>().Class(":checked"))
        {
            Children =
            {
                new Style(x => x.Nesting().Descendant().OfType<TextBlock>().Name("ExpandText"))
                {
                    Setters = { new Setter(TextBlock.TextProperty, "收起") }
                },
                CreateExpandIconStyle(180d, 0d)
            }
        });
        miniAppsExpandToggleButton.Styles.Add(new Style(x => x.OfType<ToggleButton>().Class(":unchecked"))
        {
            Children =
            {
                new Style(x => x.Nesting().Descendant().OfType<TextBlock>().Name("ExpandText"))
                {
                    Setters = { new Setter(TextBlock.TextProperty, "展开") }
                },
                CreateExpandIconStyle(0d, 180d)
            }
        });

        // `ExpandText` is given no text here. Its text comes only from the checked and unchecked
        // styles on the toggle, which match it by this name.
        var expandText = new TextBlock { Name = "ExpandText" };
        nameScope.Register("ExpandText", expandText);
        expandText.FontSize = 14;
        expandText.LineHeight = 22;
        expandText.Margin = new Thickness(0, 0, 4, 0);
        expandText.Foreground = new ImmutableSolidColorBrush(0xFF7F848A);

        // `ExpandIcon` is matched by name in the styles from `CreateExpandIconStyle`, which
        // animate its rotation.
        var expandIcon = new Path { Name = "ExpandIcon" };
        nameScope.Register("ExpandIcon", expandIcon);
        expandIcon.Fill = new ImmutableSolidColorBrush(0xFF7F848A);
        expandIcon.Width = 12;
        expandIcon.Height = 12;
        expandIcon.Data = Geometry.Parse("M10.3536 3.64645C10.5488 3.84171 10.5488 4.15829 10.3536 4.35355L6.35355 8.35355C6.15829 8.54882 5.84171 8.54882 5.64645 8.35355L1.64645 4.35355C1.45118 4.15829 1.45118 3.84171 1.64645 3.64645C1.84171 3.45119 2.15829 3.45119 2.35355 3.64645L6 7.29289L9.64645 3.64645C9.84171 3.45118 10.1583 3.45118 10.3536 3.64645Z");

        miniAppsExpandToggleButton.Content = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Children = { expandText, expandIcon }
        };
        miniAppsHeaderGrid.Children.Add(miniAppsExpandToggleButton);

        // 小工具列表
        var miniAppsPanel = new StackPanel();
        // Collapsing or expanding the lists follows the toggle's `IsChecked` through an element
        // binding on the shared name scope.
        miniAppsPanel.Bind(Visual.IsVisibleProperty, CreateElementBinding(nameScope, "MiniAppsExpandToggleButton", "IsChecked"));
        miniAppsPanel.ClipToBounds = false;
        desktopAssistantPanel.Children.Add(miniAppsPanel);

        // Builds one text block from two runs of different colors with a plain space between them.
        // `Inlines` is treated as non-null here.
        var addedTitleText = new TextBlock { FontSize = 16, LineHeight = 24 };
        addedTitleText.Inlines!.Add(new Run("已添加的小工具") { Foreground = new ImmutableSolidColorBrush(0xFF1C1D1E) });
        addedTitleText.Inlines.Add(" ");
        addedTitleText.Inlines.Add(new Run("（拖拽可调整排序）") { Foreground = new ImmutableSolidColorBrush(0xFF7F848A) });
        miniAppsPanel.Children.Add(addedTitleText);
        miniAppsPanel.Children.Add(new Border { Height = 8 });

        var addedAppItemsControlGrid = new Grid { Name = "AddedAppItemsControlGrid" };
        nameScope.Register("AddedAppItemsControlGrid", addedAppItemsControlGrid);
        // Turns off scroll chaining for this grid. Scrolling that starts here is not passed on to
        // `MainPageScrollViewer` once it reaches its limit.
        ScrollViewer.SetIsScrollChainingEnabled(addedAppItemsControlGrid, false);
        miniAppsPanel.Children.Add(addedAppItemsControlGrid);

        // The added mini-apps list accepts drops. Together with the transparent background, this
        // makes its whole area a drop target, whether or not an item is under the pointer.
        var addedAppItemsControl = new ItemsControl { Name = "AddedAppItemsControl" };
        nameScope.Register("AddedAppItemsControl", addedAppItemsControl);
        addedAppItemsControl.Bind(ItemsControl.ItemsSourceProperty, new Binding("AddedMiniApps"));
        DragDrop.SetAllowDrop(addedAppItemsControl, true);
        addedAppItemsControl.ClipToBounds = false;
        addedAppItemsControl.Background = new ImmutableSolidColorBrush(0x00FFFFFF);
        addedAppItemsControl.ItemsPanel = (ITemplate<Panel>)new ItemsPanelTemplate
        {
            Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(XamlClosure_25.Build_16, serviceProvider)
        };
        addedAppItemsControl.DataTemplates.Add(new DataTemplate
        {
            DataType = typeof(SettingsMiniAppViewModel),
            Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(XamlClosure_25.Build_17, serviceProvider)
        });
        addedAppItemsControlGrid.Children.Add(addedAppItemsControl);

        // Placeholder in the same grid cell as the added list, shown only while
        // `AddedMiniApps.Count` is zero.
        var noMiniAppBorder = new Border
        {
            Background = new ImmutableSolidColorBrush(0xFFF3F5F7),
            Height = 64,
            CornerRadius = new CornerRadius(8)
        };
        noMiniAppBorder.Bind(Visual.IsVisibleProperty, new Binding("AddedMiniApps.Count")
        {
            Converter = (IValueConverter)FuncValueConverters.CountIsZeroConverter
        });
        noMiniAppBorder.Child = new TextBlock
        {
            FontSize = 12,
            LineHeight = 18,
            Text = "请从下方点击加号添加小工具",
            Foreground = new ImmutableSolidColorBrush(0xFFAFB3B6),
            HorizontalAlignment = HorizontalAlignment.Center
        };
        addedAppItemsControlGrid.Children.Add(noMiniAppBorder);

        miniAppsPanel.Children.Add(new Border { Height = 16 });
        miniAppsPanel.Children.Add(new TextBlock
        {
            FontSize = 16,
            LineHeight = 24,
            Text = "全部小工具",
            Foreground = new ImmutableSolidColorBrush(0xFF1C1D1E)
        });
        miniAppsPanel.Children.Add(new Border { Height = 8 });

        // Lists every mini-app from `AllMiniApps`. Clipping is off so that item content can draw
        // past the control's bounds. Like the other lists, it uses its own deferred panel and item
        // template.
        var allAppItemsControl = new ItemsControl { Name = "AllAppItemsControl" };
        nameScope.Register("AllAppItemsControl", allAppItemsControl);
        allAppItemsControl.Bind(ItemsControl.ItemsSourceProperty, new Binding("AllMiniApps"));
        allAppItemsControl.ClipToBounds = false;
        allAppItemsControl.ItemsPanel = (ITemplate<Panel>)new ItemsPanelTemplate
        {
            Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(XamlClosure_25.Build_18, serviceProvider)
        };
        allAppItemsControl.DataTemplates.Add(new DataTemplate
        {
            DataType = typeof(SettingsMiniAppViewModel),
            Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(XamlClosure_25.Build_19, serviceProvider)
        });
        miniAppsPanel.Children.Add(allAppItemsControl);

        // 功能开关
        desktopAssistantPanel.Children.Add(CreateSettingItem(
            nameScope,
            "基础设置（声音亮度）",
            "BasicSettingsToggleSwitch",
            "IsBasicSettingsEnabled",
            page.BasicSettingsToggleSwitch_OnIsCheckedChanged,
            new Binding("Generation") { Converter = ObjectConverters.Equal, ConverterParameter = IwbGeneration.Generation8, FallbackValue = "False" }));

        // The IoT row needs both the `Generation8` check and `IsIotSupported`, combined with
        // `BoolConverters.And`. The other three rows depend on the generation check alone.
        desktopAssistantPanel.Children.Add(CreateSettingItem(
            nameScope,
            "物联模块",
            "IotSettingsToggleSwitch",
            "IsIotSettingsEnabled",
            page.IotSettingsToggleSwitch_OnIsCheckedChanged,
            new MultiBinding
            {
                Converter = BoolConverters.And,
                Bindings =
                {
                    new Binding("Generation") { Converter = ObjectConverters.Equal, ConverterParameter = IwbGeneration.Generation8, FallbackValue = "False" },
                    new Binding("IsIotSupported")
                }
            }));

        desktopAssistantPanel.Children.Add(CreateSettingItem(
            nameScope,
            "进程管理",
            "ProcessManagerToggleSwitch",
            "IsProcessManagerEnabled",
            page.ProcessManagerToggleSwitch_OnIsCheckedChanged,
            new Binding("Generation") { Converter = ObjectConverters.Equal, ConverterParameter = IwbGeneration.Generation8, FallbackValue = "False" }));

        desktopAssistantPanel.Children.Add(CreateSettingItem(
            nameScope,
            "桌面文件",
            "DesktopFileToggleSwitch",
            "IsDesktopFileEnabled",
            page.DesktopFileToggleSwitch_OnIsCheckedChanged,
            new Binding("Generation") { Converter = ObjectConverters.Equal, ConverterParameter = IwbGeneration.Generation8, FallbackValue = "False" }));

        // 恢复默认
        var restoreCard = new Border();
        restoreCard.Classes.Add("Card");
        Grid.SetRow(restoreCard, 2);
        Grid.SetColumn(restoreCard, 1);
        restoreCard.Margin = new Thickness(16, 16, 0, 0);
        // The restore card shows only when `Generation` equals `Generation8` and the page is not
        // in simple mode. If either binding fails, the fallback of false hides the card.
        restoreCard.Bind(Visual.IsVisibleProperty, new MultiBinding
        {
            Converter = BoolConverters.And,
            FallbackValue = false,
            Bindings =
            {
                new Binding("Generation") { Converter = ObjectConverters.Equal, ConverterParameter = IwbGeneration.Generation8 },
                new Binding("!IsSimpleMode")
            }
        });
        rootGrid.Children.Add(restoreCard);

        var restoreButton = new CustomButton
        {
            HorizontalAlignment = HorizontalAlignment.Stretch,
            VerticalAlignment = VerticalAlignment.Center,
            Background = new ImmutableSolidColorBrush(0x00FFFFFF)
        };
        // Like the header button, this button raises the click handler and also runs the `Restore`
        // command bound just below. It stretches across the card, and its padding of 20 makes the
        // whole card area clickable.
        restoreButton.Click += page.RestoreButton_OnClick;
        restoreButton.Padding = new Thickness(20);
        restoreButton.Bind(Button.CommandProperty, new Binding("Restore"));
        restoreButton.Content = new TextBlock
        {
            Text = "恢复默认",
            FontSize = 16,
            LineHeight = 22,
            Foreground = new ImmutableSolidColorBrush(0xFF1C1D1E),
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center
        };
        restoreCard.Child = restoreButton;

        // Attaching the scope to the page makes the registered names visible to lookups from the
        // page. This must happen after every `Register` call above.
        NameScope.SetNameScope(page, nameScope);
        // Marks the scope as complete, which tells pending element-name lookups that no more names
        // will be added.
        nameScope.Complete();
    }

    private static Bitmap LoadPreviewBitmap(string path)
        => new Bitmap(AssetLoader.Open(new Uri("avares://JalviRa" + path)));

    /// <summary>
    /// Looks up `key` first from the page and then in the application's resources. It returns null
    /// when neither has the key, so callers using `as` get null instead of an exception.
    /// </summary>
    private static object? FindPageResource(SideBarPage page, string key)
    {
        // If the page is not yet in a visual tree, this lookup only sees the page's own resources
        // and styles, such as the deferred entries added at the start of `PopulateLayout`.
        if (page.TryFindResource(key, out var value))
        {
            return value;
        }

        // The fallback covers keys defined for the whole application. It is skipped when no
        // application instance exists.
        if (Application.Current is { } application && application.TryFindResource(key, out value))
        {
            return value;
        }

        return null;
    }

    /// <summary>
    /// Creates a binding to `path` on the element named `elementName`. The name is resolved through
    /// `nameScope`, which the binding holds only weakly so that the binding alone does not keep the
    /// scope alive; the page keeps it alive once `SetNameScope` is called.
    /// </summary>
    private static Binding CreateElementBinding(INameScope nameScope, string elementName, string path)
        => new Binding(path)
        {
            ElementName = elementName,
            NameScope = new WeakReference<INameScope?>(nameScope)
        };

    /// <summary>
    /// Builds a 0.5-high, faint, full-width line with a margin of 6 above and below, 12.5 in total.
    /// Its visibility follows `isVisibleBinding`, so the caller passes the same condition as the
    /// image the line follows.
    /// </summary>
    private static Border CreatePreviewSeparator(IBinding isVisibleBinding)
    {
        var separator = new Border
        {
            Height = 0.5,
            HorizontalAlignment = HorizontalAlignment.Stretch,
            Background = new ImmutableSolidColorBrush(0x0DFFFFFF)
        };
        separator.Bind(Visual.IsVisibleProperty, isVisibleBinding);
        separator.Margin = new Thickness(0, 6, 0, 6);
        return separator;
    }

    /// <summary>
    /// Builds one settings row: a title on the left and a right-aligned `ToggleSwitch` on the
    /// right. The switch is bound to `isCheckedPath`, registered in `nameScope` under
    /// `toggleSwitchName`, and raises `isCheckedChanged`. Each call needs a distinct name, because
    /// the name is registered in the shared scope.
    /// </summary>
    private static Border CreateSettingItem(INameScope nameScope, string title, string toggleSwitchName, string isCheckedPath, EventHandler<RoutedEventArgs> isCheckedChanged, IBinding isVisibleBinding)
    {
        var settingItem = new Border();
        settingItem.Classes.Add("SettingItem");
        settingItem.Bind(Visual.IsVisibleProperty, isVisibleBinding);

        var toggleSwitch = new ToggleSwitch { HorizontalAlignment = HorizontalAlignment.Right };
        toggleSwitch.Classes.Add("Normal");
        // The switch both follows `isCheckedPath` through a binding and raises `isCheckedChanged`.
        // The handler therefore fires on every change of the checked state, including changes that
        // come from the bound value.
        toggleSwitch.Bind(ToggleButton.IsCheckedProperty, new Binding(isCheckedPath));
        toggleSwitch.Name = toggleSwitchName;
        nameScope.Register(toggleSwitchName, toggleSwitch);
        toggleSwitch.IsCheckedChanged += isCheckedChanged;

        settingItem.Child = new Grid
        {
            Children = { new TextBlock { Text = title }, toggleSwitch }
        };
        return settingItem;
    }

    /// <summary>
    /// Returns a nested style that animates the rotation angle of the descendant `ExpandIcon` path
    /// from `fromAngle` to `toAngle` whenever the style starts to apply. `FillMode.Both` holds the
    /// start angle before the animation runs and the end angle after it finishes, so the icon stays
    /// turned.
    /// </summary>
    private static Style CreateExpandIconStyle(double fromAngle, double toAngle)
        => new Style(x => x.Nesting().Descendant().OfType<Path>().Name("ExpandIcon"))
        {
            Animations =
            {
                new Animation
                {
                    // 2,000,000 ticks at 100 nanoseconds each is 0.2 seconds.
                    Duration = TimeSpan.FromTicks(2000000L),
                    FillMode = FillMode.Both,
                    Children =
                    {
                        new KeyFrame
                        {
                            // The cues are parsed with the invariant culture, so "0%" and "100%"
                            // read the same on every system locale.
                            Cue = Cue.Parse("0%", CultureInfo.InvariantCulture),
                            Setters = { new Setter(RotateTransform.AngleProperty, fromAngle) }
                        },
                        new KeyFrame
                        {
                            Cue = Cue.Parse("100%", CultureInfo.InvariantCulture),
                            Setters = { new Setter(RotateTransform.AngleProperty, toAngle) }
                        }
                    }
                }
            }
        };
}
