using JalviRa.Apis.Services.Apps.MiniApps;
using ReactiveUI;

namespace JalviRa.UI.Settings.ViewModels;

/// <summary>
/// 设置中的小应用视图模型。
/// </summary>
public class SettingsMiniAppViewModel : ViewModelBase
{
    /// <summary>
    /// 创建设置中的小应用视图模型。
    /// </summary>
    /// <param name="info"></param>
    public SettingsMiniAppViewModel(MiniAppInfo info)
    {
        // The field is set directly so that no change notification fires during construction. The
        // settings list later replaces this value with whether the app appears in the saved
        // config.
        _isEnabled = info.IsEnabled;
        Info = info;
    }

    /// <summary>
    /// 小应用信息。
    /// </summary>
    public MiniAppInfo Info { get; }

    /// <summary>
    /// 小应用名称。
    /// </summary>
    public string Name => Info.DisplayName;

    /// <summary>
    /// 小应用的唯一标识。
    /// </summary>
    public string AppKey => Info.Id;

    /// <summary>
    /// 小应用的显示顺序。
    /// </summary>
    public int Order { get; set; }

    /// <summary>
    /// 小应用来源。
    /// </summary>
    public int PlatformId { get; init; }

    /// <summary>
    /// 是否启用
    /// </summary>
    public bool IsEnabled
    {
        get => _isEnabled;
        set => this.RaiseAndSetIfChanged(ref _isEnabled, value);
    }

    /// <summary>
    /// 当前是否正在拖拽。
    /// </summary>
    public bool IsDragging
    {
        get => _isDragging;
        set => this.RaiseAndSetIfChanged(ref _isDragging, value);
    }

    private bool _isDragging;
    private bool _isEnabled;

    /// <summary>
    /// 启用小应用。
    /// </summary>
    public void Enable()
    {
        IsEnabled = true;
    }

    /// <summary>
    /// 禁用小应用。
    /// </summary>
    public void Disable()
    {
        IsEnabled = false;
    }
}
