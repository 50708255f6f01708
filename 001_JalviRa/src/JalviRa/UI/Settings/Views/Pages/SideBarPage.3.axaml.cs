using System;
using Avalonia.Controls;

namespace JalviRa.UI.Settings.Views.Pages;

public partial class SideBarPage : UserControl, IDisposable
{
}
