using System;
using Avalonia.Controls;
using JalviRa.UI.Settings.ViewModels;

namespace JalviRa.UI.Settings.Views.Pages;

public partial class SideBarPage : UserControl, IDisposable
{
    private object ApplyViewModel(SideBarSettingsViewModel viewModel) { DataContext = viewModel; return viewModel; }
}
