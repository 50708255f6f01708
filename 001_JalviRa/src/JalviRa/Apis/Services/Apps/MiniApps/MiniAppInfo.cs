using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using JalviRa.Framework.Input.Commands;

namespace JalviRa.Apis.Services.Apps.MiniApps;

/// <summary>
/// 小工具应用的相关信息
/// </summary>
[DebuggerDisplay("MiniAppInfo: {Name}")]
public abstract record MiniAppInfo
{
    protected MiniAppInfo()
    {
        // Created here so the command invokes this instance's OpenAsync. A `with` copy goes through
        // the copy constructor below, which creates its own command.
        OpenCommand = new(OpenAsync);
    }

    [SetsRequiredMembers]
    protected MiniAppInfo(MiniAppInfo original)
    {
        Id = original.Id;
        Name = original.Name;
        DisplayName = original.DisplayName;
        SimplifiedChineseName = original.SimplifiedChineseName;
        TraditionalChineseName = original.TraditionalChineseName;
        EnglishName = original.EnglishName;
        Priority = original.Priority;
        IsNew = original.IsNew;
        IsNeedAuth = original.IsNeedAuth;
        IsEnabled = original.IsEnabled;
        IsFixed = original.IsFixed;
        ExcludeWindowFromScreenshot = original.ExcludeWindowFromScreenshot;
        NeedHideMainWindowWhenClick = original.NeedHideMainWindowWhenClick;
        OpenCommand = new(OpenAsync);
    }

    /// <summary>
    /// 小工具应用的唯一标识符
    /// </summary>
    public required string Id
    {
        get => _id;
        init
        {
            _id = value;
            // PlatformId and ConfigPriority are set only here, so they are recomputed whenever Id
            // is initialized, including in a `with` expression.
            PlatformId = MiniAppsHelper.GetPlatformById(value);
            ConfigPriority = MiniAppsHelper.GetConfigPriorityById(value);
        }
    }

    private readonly string _id;

    /// <summary>
    /// 内部 ID
    /// </summary>
    public required string Name { get; init; }

    public int PlatformId { get; private set; }

    /// <summary>
    /// 小工具的初始配置优先级（硬性）
    /// </summary>
    public int ConfigPriority { get; private set; }

    /// <summary>
    /// 获取小工具应用的唯一标识
    /// 
    /// 格式：App Id + "_" + APP Name
    /// </summary>
    public string EqualityKey => Id + "_" + Name;

    /// <summary>
    /// 显示名称
    /// </summary>
    public required string DisplayName { get; set; }

    /// <summary>
    /// 简体中文名
    /// </summary>
    public string? SimplifiedChineseName { get; init; }

    /// <summary>
    /// 繁体中文名
    /// </summary>
    public string? TraditionalChineseName { get; init; }

    /// <summary>
    /// 英文名
    /// </summary>
    public string? EnglishName { get; init; }

    /// <summary>
    /// 优先级（暂时没啥用）
    /// </summary>
    public int Priority { get; init; }

    /// <summary>
    /// 是不是新增加的
    /// </summary>
    public bool IsNew { get; init; }

    /// <summary>
    /// 需不需要账号授权
    /// </summary>
    public bool IsNeedAuth { get; init; }

    /// <summary>
    /// 是否启用
    /// </summary>
    public bool IsEnabled { get; init; } = true;

    /// <summary>
    /// 是否固定
    /// </summary>
    public bool IsFixed { get; init; }

    /// <summary>
    /// 打开事件
    /// </summary>
    public AsyncCommand<MiniAppInfoOpeningContext> OpenCommand { get; }

    /// <summary>
    /// 打开小工具应用
    /// </summary>
    public abstract Task OpenAsync(MiniAppInfoOpeningContext context);

    /// <summary>
    /// 截图排除窗口
    /// <c>null</c> 表示遵循 Uri 的设定。
    /// </summary>
    public bool? ExcludeWindowFromScreenshot { get; set; }

    /// <summary>
    /// 是否需要在点击小工具时隐藏主窗口
    /// </summary>
    public bool NeedHideMainWindowWhenClick { get; set; } = true;

    /// <summary>
    /// 用于通过 ID 区分实例的比较器
    /// </summary>
    public sealed class IdEqualityComparer : IEqualityComparer<MiniAppInfo>
    {
        public static IdEqualityComparer Shared { get; } = new();

        /// <summary>
        /// Matches by Id alone, ignoring Name, unlike EqualityKey. Two nulls match, and a null
        /// never matches a non-null instance.
        /// </summary>
        bool IEqualityComparer<MiniAppInfo>.Equals(MiniAppInfo? x, MiniAppInfo? y)
        {
            if (ReferenceEquals(x, y)) return true;
            if (x is null) return false;
            if (y is null) return false;

            return x.Id == y.Id;
        }

        public int GetHashCode(MiniAppInfo other)
        {
            // Hashes Id only, so the hash stays consistent with Equals.
            return other.Id.GetHashCode();
        }
    }
}
