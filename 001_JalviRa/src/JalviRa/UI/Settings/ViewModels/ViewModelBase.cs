using ReactiveUI;

namespace JalviRa.UI.Settings.ViewModels;

/// <summary>
/// 基础 View 模型。
/// </summary>
public class ViewModelBase : ReactiveObject
{

}
