/*
 * Holds one generated IsSimpleMode property that notifies bound views whenever the flag changes.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using JalviRa.UI.Helpers;
using Avalonia.Controls;
using ReactiveUI;

namespace JalviRa.UI.SideBars.ViewModels;
/// <summary>
/// 极简模式
/// </summary>
public partial class SimpleModeViewModel : ObservableObject
{
    [ObservableProperty]
    private bool _isSimpleMode;
}
