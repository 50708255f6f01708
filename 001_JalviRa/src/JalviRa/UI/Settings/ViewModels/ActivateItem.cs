/*
 * Holds one AI product's activation row for the settings page, with every mutable property raising
 * ReactiveUI change notifications. UpdateFromActivationInfo turns the server's status text and
 * date strings into ActivateStatus, StartDate and EndDate. Visibility comes from an optional
 * predicate that RefreshVisibility evaluates on the UI thread. Supplying the predicate during
 * initialization queues the first evaluation, so IsVisible reads true until that queued work runs.
 */
using System;
using Avalonia.Media.Imaging;
using Avalonia.Threading;
using DotNetCampus.Logging;
using ReactiveUI;
using SeewoAiServiceClient.Models;

namespace JalviRa.UI.Settings.ViewModels;

public class ActivateItem : ReactiveObject
{
    /// <summary>
    /// Server-side product keys that the Key property is set to; the view model assigns one of
    /// these three to each of its items.
    /// </summary>
    public const string AITeachingKey = "EasiScreenPerception";
    public const string ClassObservationKey = "easiinsight";
    public const string AIEvaluationKey = "easicare";

    private ActivateStatus _activateStatus;

    private DateOnly _startDate;

    private DateOnly _endDate;

    private bool _isInit;

    /// <summary>
    /// Predicate deciding whether the product is shown; it is set only through the init accessor,
    /// so it cannot change after construction.
    /// </summary>
    private readonly Func<bool>? _isVisibleFunc;

    /// <summary>
    /// 产品名称
    /// </summary>
    public required string Name { get; set; }

    /// <summary>
    /// 产品图片
    /// </summary>
    public required Bitmap Image { get; set; }

    /// <summary>
    /// 服务端的 Key
    /// </summary>
    public required string Key { get; set; }

    /// <summary>
    /// 激活状态
    /// </summary>
    public ActivateStatus ActivateStatus
    {
        get => _activateStatus;
        set => this.RaiseAndSetIfChanged(ref _activateStatus, value);
    }

    /// <summary>
    /// 开始日期
    /// </summary>
    public DateOnly StartDate
    {
        get => _startDate;
        set => this.RaiseAndSetIfChanged(ref _startDate, value);
    }

    /// <summary>
    /// 结束日期
    /// </summary>
    public DateOnly EndDate
    {
        get => _endDate;
        set => this.RaiseAndSetIfChanged(ref _endDate, value);
    }

    public bool IsInit
    {
        get => _isInit;
        set => this.RaiseAndSetIfChanged(ref _isInit, value);
    }

    /// <summary>
    /// Starts true, so an item is shown until a queued RefreshVisibility has run its predicate.
    /// </summary>
    private bool _isVisible = true;

    public bool IsVisible
    {
        get => _isVisible;
        private set => this.RaiseAndSetIfChanged(ref _isVisible, value);
    }

    /// <summary>
    /// 当前产品界面是否可显示
    /// </summary>
    public Func<bool>? IsVisibleFunc
    {
        get => _isVisibleFunc;
        // With no predicate the item is made visible at once; otherwise evaluation is queued on
        // the UI thread rather than run inline.
        init
        {
            _isVisibleFunc = value;
            if (value is null)
            {
                IsVisible = true;
            }
            else
            {
                RefreshVisibility();
            }
        }
    }

    /// <summary>
    /// Null info resets the item to Unactivated with default (minimum) dates, so stale values from
    /// an earlier update do not remain.
    /// </summary>
    public void UpdateFromActivationInfo(ActivationInfo? activationInfo)
    {
        if (activationInfo is null)
        {
            ActivateStatus = ActivateStatus.Unactivated;
            StartDate = default;
            EndDate = default;
            return;
        }

        // Exact, case-sensitive match: "EFFICIENT" maps to Activated and "EXPIRED" to Expired,
        // while any other text, including null, maps to Unactivated.
        ActivateStatus = activationInfo.ActivationStatus switch
        {
            "EFFICIENT" => ActivateStatus.Activated,
            "EXPIRED" => ActivateStatus.Expired,
            _ => ActivateStatus.Unactivated
        };

        // Parsing uses the current culture, and only the date part is kept, so a value that
        // includes a time of day drops it; an unparsable or null string is logged and the date
        // falls back to default.
        if (DateTime.TryParse(activationInfo.ActivationTime, out var startDate))
        {
            StartDate = DateOnly.FromDateTime(startDate);
        }
        else
        {
            Log.Error($"[ActivateItem] Parse date error: {activationInfo.ActivationTime}");
            StartDate = default;
        }

        // The end date follows the same parse-or-default rule, applied independently, so one bad
        // string does not clear the other date.
        if (DateTime.TryParse(activationInfo.FailureTime, out var endDate))
        {
            EndDate = DateOnly.FromDateTime(endDate);
        }
        else
        {
            Log.Error($"[ActivateItem] Parse date error: {activationInfo.FailureTime}");
            EndDate = default;
        }
    }

    /// <summary>
    /// 更新界面显示
    /// </summary>
    public void RefreshVisibility()
    {
        // Dispatching lets callers on any thread refresh visibility, and the predicate always runs
        // on the UI thread; the returned operation is not awaited, so the new value lands later.
        Dispatcher.UIThread.InvokeAsync(() =>
        {
            IsVisible = IsVisibleFunc is null || IsVisibleFunc();
        });
    }
}
