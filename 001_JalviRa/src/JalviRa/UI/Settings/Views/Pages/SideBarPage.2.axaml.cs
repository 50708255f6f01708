using System;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using JalviRa.UI.Settings.ViewModels;

namespace JalviRa.UI.Settings.Views.Pages;

public partial class SideBarPage : UserControl, IDisposable
{
    #region RenderView
    [GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.3.6.0")]
    [ExcludeFromCodeCoverage]
    public void InitializeComponent(bool loadXaml = true)
    {
        if (loadXaml)
        {
            AvaloniaXamlLoader.Load(this);
        }

        INameScope scope = this.FindNameScope();
        NormalModeButton = scope?.Find<CustomRadioButton>(nameof(NormalModeButton));
        SimpleModeButton = scope?.Find<CustomRadioButton>(nameof(SimpleModeButton));
        PreviewViewbox = scope?.Find<Viewbox>(nameof(PreviewViewbox));
        SchoolInfoPanel = scope?.Find<StackPanel>(nameof(SchoolInfoPanel));
        SideBarItemsControl = scope?.Find<ItemsControl>(nameof(SideBarItemsControl));
        EllipseListBox = scope?.Find<ListBox>(nameof(EllipseListBox));
        IotSettingPreviewImage = scope?.Find<Image>(nameof(IotSettingPreviewImage));
        MainPagePanel = scope?.Find<Border>(nameof(MainPagePanel));
        MainPageScrollViewer = scope?.Find<ScrollViewer>(nameof(MainPageScrollViewer));
        DesktopAssistantItem = scope?.Find<Border>(nameof(DesktopAssistantItem));
        MiniAppsExpandToggleButton = scope?.Find<Avalonia.Controls.Primitives.ToggleButton>(nameof(MiniAppsExpandToggleButton));
        ExpandText = scope?.Find<TextBlock>(nameof(ExpandText));
        ExpandIcon = scope?.Find<Avalonia.Controls.Shapes.Path>(nameof(ExpandIcon));
        AddedAppItemsControlGrid = scope?.Find<Grid>(nameof(AddedAppItemsControlGrid));
        AddedAppItemsControl = scope?.Find<ItemsControl>(nameof(AddedAppItemsControl));
        AllAppItemsControl = scope?.Find<ItemsControl>(nameof(AllAppItemsControl));
        BasicSettingsToggleSwitch = scope?.Find<ToggleSwitch>(nameof(BasicSettingsToggleSwitch));
        IotSettingsToggleSwitch = scope?.Find<ToggleSwitch>(nameof(IotSettingsToggleSwitch));
        ProcessManagerToggleSwitch = scope?.Find<ToggleSwitch>(nameof(ProcessManagerToggleSwitch));
        DesktopFileToggleSwitch = scope?.Find<ToggleSwitch>(nameof(DesktopFileToggleSwitch));
    }
    #endregion

    private object ApplyViewModel(SideBarSettingsViewModel viewModel) { var s = viewModel; var res = (object)s; DataContext = (object?)s; return res; }
}
