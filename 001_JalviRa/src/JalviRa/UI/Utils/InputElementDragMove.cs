/*
 * Turns pointer gestures on an input element into drag-moves of a position or, when the pointer
 * barely moves, a click. Start subscribes four pointer handlers. A press records the pointer,
 * picks a threshold by device type, snapshots the pointer and the positions from the configured
 * getters, and captures the pointer. Moves apply the initial position plus the total pointer
 * offset once the threshold is crossed; release ends the drag normally, and loss of capture ends
 * it as canceled. Pixel callbacks work in screen pixels and Point callbacks in the input element's
 * coordinates; both may be set and they share the moved flag.
 */
using System;
using Avalonia;
using Avalonia.Input;

namespace JalviRa.UI.Utils;

/// <summary>
/// 实现输入元素拖拽移动功能。
/// </summary>
public class InputElementDragMove
{
    private readonly InputElement _eventSource;
    private readonly Visual _inputCoordinate;
    private int? _downPointerId;
    private PixelPoint? _pixelDownPoint;
    private PixelPoint? _pixelInitialPosition;
    private Point? _downPoint;
    private Point? _initialPosition;
    private bool _hasMoved;
    private int _currentThreshold;

    public InputElementDragMove(InputElement eventSource, Visual inputCoordinate)
    {
        _eventSource = eventSource;
        _inputCoordinate = inputCoordinate;
        DragThreshold = (2, 16, 8);
    }

    public InputElementDragMove(InputElement inputElement)
        : this(inputElement, inputElement)
    {
    }

    /// <summary>
    /// 这是旧版本兼容的实现方式，适用于 Avalonia UI 11.0 之前的版本。
    /// 获取像素窗口的位置。
    /// </summary>
    public required Func<PixelPoint>? PixelPositionGetter { get; init; }

    /// <summary>
    /// 这是旧版本兼容的实现方式，适用于 Avalonia UI 11.0 之前的版本。
    /// 设置像素窗口的位置。
    /// </summary>
    public required Action<PixelPoint>? PixelPositionSetter { get; init; }

    /// <summary>
    /// 它是新的实现方式，适用于 Avalonia UI 11.0 及以上的版本。
    /// 获取窗口坐标系统的位置。
    /// </summary>
    public Func<Point>? PositionGetter { get; init; }

    /// <summary>
    /// 它是新的实现方式，适用于 Avalonia UI 11.0 及以上的版本。
    /// 设置窗口坐标系统的位置。
    /// </summary>
    public Action<Point>? PositionSetter { get; init; }

    /// <summary>
    /// 如果拖拽取消，自动恢复之前的位置。
    /// </summary>
    public bool RestorePositionIfCanceled { get; init; }

    /// <summary>
    /// 进程单击事件。
    /// </summary>
    public Action? Click { get; init; }

    /// <summary>
    /// 不同的输入设备的拖拽移动阈值。
    /// </summary>
    public VariousInputValue<int> DragThreshold { get; init; }
    
    /// <summary>
    /// 启动事件监听功能。
    /// </summary>
    public void Start()
    {
        _eventSource.PointerPressed += OnPointerPressed;
        _eventSource.PointerMoved += OnPointerMoved;
        _eventSource.PointerReleased += OnPointerReleased;
        _eventSource.PointerCaptureLost += OnPointerCaptureLost;
    }

    private void OnPointerPressed(object? sender, PointerPressedEventArgs e)
    {
        var pointer = e.Pointer;
        // A press is ignored while a pixel drag is in progress, so another pointer cannot restart
        // it; when only the Point callbacks are set this field stays null and each press starts
        // over.
        if (_pixelDownPoint is null)
        {
            _downPointerId = pointer.Id;
            // ReSharper disable once InlineTemporaryVariable
            var currentThreshold = pointer.Type switch
            {
                PointerType.Touch => DragThreshold.Touch,
                PointerType.Pen => DragThreshold.Pen,
                _ => DragThreshold.Mouse,
            };
            _currentThreshold = currentThreshold;
            BeginDrag(e.GetPosition(_inputCoordinate));
            // Capturing keeps move and release events coming to this element even after the
            // pointer leaves its bounds.
            pointer.Capture(_eventSource);
        }
    }

    private void OnPointerMoved(object? sender, PointerEventArgs e)
    {
        if (e.Pointer.Id == _downPointerId)
        {
            ContinueDrag(e.GetPosition(_inputCoordinate));
        }
    }

    private void OnPointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        if (e.Pointer.Id == _downPointerId)
        {
            // EndDrag runs before capture is released; Capture(null) can raise PointerCaptureLost,
            // and by then the drag fields are cleared, so that handler does not end the same drag
            // again as canceled.
            _downPointerId = null;
            EndDrag(false);
            e.Pointer.Capture(null);
        }
    }

    private void OnPointerCaptureLost(object? sender, PointerCaptureLostEventArgs e)
    {
        _downPointerId = null;

        if (_pixelDownPoint.HasValue)
        {
            EndDrag(true);
        }
    }

    private void BeginDrag(Point downPosition)
    {
        _hasMoved = false;
        if (PixelPositionGetter is { } pixelPositionGetter)
        {
            // The press point is converted to screen pixels so later deltas are measured on the
            // screen, not relative to an element that may itself be moving.
            _pixelDownPoint = _inputCoordinate.PointToScreen(downPosition);
            _pixelInitialPosition = pixelPositionGetter();
        }
        
        if (PositionGetter is { } positionGetter)
        {
            _downPoint = downPosition;
            _initialPosition = positionGetter();
        }
    }

    private void ContinueDrag(Point movePosition)
    {
        if (_pixelDownPoint is { } pixelDownPoint
            && _pixelInitialPosition is { } pixelInitialPosition)
        {
            if (PixelPositionSetter is { } pixelPositionSetter)
            {
                var delta = _inputCoordinate.PointToScreen(movePosition) - pixelDownPoint;
                // Either axis beyond the threshold starts moving: with threshold 8, a 5 px offset
                // moves nothing, a 9 px offset moves the target by 9 px, and afterwards even a
                // return to 3 px is applied because _hasMoved stays true.
                if (Math.Abs(delta.X) > _currentThreshold || Math.Abs(delta.Y) > _currentThreshold)
                {
                    _hasMoved = true;
                }

                if (_hasMoved)
                {
                    // The position is set to the initial position plus the total offset rather
                    // than stepped from the last position, so repeated moves do not drift.
                    pixelPositionSetter(pixelInitialPosition + delta);
                }
            }
        }
        
        if (_downPoint is { } downPoint
            && _initialPosition is { } initialPosition)
        {
            if (PositionSetter is { } positionSetter)
            {
                var delta = movePosition - downPoint;
                if (Math.Abs(delta.X) > _currentThreshold || Math.Abs(delta.Y) > _currentThreshold)
                {
                    _hasMoved = true;
                }

                if (_hasMoved)
                {
                    positionSetter(initialPosition + delta);
                }
            }
        }
    }

    private void EndDrag(bool isCanceled)
    {
        if (isCanceled && RestorePositionIfCanceled && _hasMoved)
        {
            if (_pixelInitialPosition is { } pixelInitialPosition)
            {
                PixelPositionSetter?.Invoke(pixelInitialPosition);
            }
            
            if (_initialPosition is { } initialPosition)
            {
                PositionSetter?.Invoke(initialPosition);
            }
        }

        // A release that never crossed the threshold counts as a click; a canceled gesture never
        // clicks.
        if (isCanceled is false && _hasMoved is false)
        {
            Click?.Invoke();
        }

        // Clearing the snapshots marks no drag as active, which is what OnPointerPressed and
        // OnPointerCaptureLost test.
        _hasMoved = false;
        _pixelDownPoint = null;
        _pixelInitialPosition = null;
        _downPoint = null;
        _initialPosition = null;
    }
}
