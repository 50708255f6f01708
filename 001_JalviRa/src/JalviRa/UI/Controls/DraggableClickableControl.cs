/*
 * A content control that tells a click apart from a drag for the primary pointer's left button. A
 * press records the start point and restarts a stopwatch. Movement then starts a drag once the
 * pointer leaves a small box around that point. From then on it captures the pointer and raises
 * DragStarted followed by DragDelta events. A release ends a drag with DragCompleted. If no drag
 * started, the release raises Click and runs Command, but only when the release comes within 500
 * ms over this control or one of its descendants. Losing capture or focus resets the pressed and
 * dragging state. A bound Command's CanExecute result feeds into IsEnabledCore, so it can disable
 * the control.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Metadata;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.LogicalTree;
using Avalonia.VisualTree;

namespace JalviRa.UI.Controls;

[PseudoClasses(":pressed", ":pointerover")]
public class DraggableClickableControl : ContentControl
{
    public static readonly DirectProperty<DraggableClickableControl, bool> IsPressedProperty =
        AvaloniaProperty.RegisterDirect<DraggableClickableControl, bool>("IsPressed",
            b => b.IsPressed,
            unsetValue: false);

    public static readonly StyledProperty<ICommand?> CommandProperty =
        AvaloniaProperty.Register<DraggableClickableControl, ICommand?>("Command", enableDataValidation: true);

    public static readonly StyledProperty<object?> CommandParameterProperty =
        AvaloniaProperty.Register<DraggableClickableControl, object?>("CommandParameter");

    public static readonly RoutedEvent<RoutedEventArgs> ClickEvent =
        RoutedEvent.Register<DraggableClickableControl, RoutedEventArgs>(nameof(Click),
            RoutingStrategies.Bubble);

    public static readonly RoutedEvent<DragEventArgs> DragStartedEvent =
        RoutedEvent.Register<DraggableClickableControl, DragEventArgs>(nameof(DragStarted),
            RoutingStrategies.Bubble);

    public static readonly RoutedEvent<DragEventArgs> DragDeltaEvent =
        RoutedEvent.Register<DraggableClickableControl, DragEventArgs>(nameof(DragDelta), RoutingStrategies.Bubble);

    public static readonly RoutedEvent<RoutedEventArgs> DragCompletedEvent =
        RoutedEvent.Register<DraggableClickableControl, RoutedEventArgs>(nameof(DragCompleted),
            RoutingStrategies.Bubble);

    /// <summary>
    /// Set once movement passes the tolerance box and cleared on release, capture loss or focus
    /// loss. While it is set, a release never counts as a click.
    /// </summary>
    private bool _isDragging;

    private bool _isPressed;

    /// <summary>
    /// Position of the left-button press relative to this control, used as the origin for the drag
    /// tolerance test.
    /// </summary>
    private Point _pressedPoint;

    /// <summary>
    /// A drag starts when horizontal movement reaches x (2) or vertical movement reaches y (4).
    /// </summary>
    private readonly (double x, double y, double threshold) _tolerance = (2, 4, 16);
    /// <summary>
    /// Last CanExecute result for Command. It starts true, so a control without a command stays
    /// enabled.
    /// </summary>
    private bool _commandCanExecute = true;

    /// <summary>
    /// ANDed with the base value, so a command whose CanExecute returns false disables the control.
    /// UpdateIsEffectivelyEnabled must be called after _commandCanExecute changes.
    /// </summary>
    protected override bool IsEnabledCore => base.IsEnabledCore && _commandCanExecute;

    public bool IsPressed
    {
        get => _isPressed;
        private set => SetAndRaise(IsPressedProperty, ref _isPressed, value);
    }
    
    public bool IsDragging
    {
        get => _isDragging;
        private set => SetAndRaise(IsPressedProperty, ref _isDragging, value);
    }

    public ICommand? Command
    {
        get => GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public object? CommandParameter
    {
        get => GetValue(CommandParameterProperty);
        set => SetValue(CommandParameterProperty, value);
    }

    /// <summary>
    /// 当在此控件内执行一个完整的按下后松开动作后触发. 
    /// </summary>
    public event EventHandler<RoutedEventArgs>? Click
    {
        add => AddHandler(ClickEvent, value);
        remove => RemoveHandler(ClickEvent, value);
    }
    
    /// <summary>
    /// 当在此控件内开始拖动时触发. 
    /// </summary>
    public event EventHandler<DragEventArgs>? DragStarted
    {
        add => AddHandler(DragStartedEvent, value);
        remove => RemoveHandler(DragStartedEvent, value);
    }
    
    /// <summary>
    /// 当在此控件内已经开始拖动后, 指针发生改变时触发. 
    /// </summary>
    public event EventHandler<DragEventArgs>? DragDelta
    {
        add => AddHandler(DragDeltaEvent, value);
        remove => RemoveHandler(DragDeltaEvent, value);
    }
    
    /// <summary>
    /// 当拖动完结时触发. 
    /// </summary>
    public event EventHandler<RoutedEventArgs>? DragCompleted
    {
        add => AddHandler(DragCompletedEvent, value);
        remove => RemoveHandler(DragCompletedEvent, value);
    }
    
    /// <summary>
    /// Measures how long the left button has been held, for the 500 ms click limit.
    /// </summary>
    private readonly Stopwatch _downStopwatch = new();

    protected override void OnPointerPressed(PointerPressedEventArgs e)
    {
        base.OnPointerPressed(e);

        if (e.Pointer.IsPrimary)
        {
            var point = e.GetCurrentPoint(this);

            if (point.Properties.IsLeftButtonPressed)
            {
                IsPressed = true;
                // The stopwatch is restarted on every press, so each click is timed from its own
                // press.
                _downStopwatch.Restart();
                e.Handled = true;
                _pressedPoint = e.GetPosition(this);
            }
        }
    }

    protected override void OnPointerMoved(PointerEventArgs e)
    {
        base.OnPointerMoved(e);

        var point = e.GetCurrentPoint(this);

        if (IsPressed && e.Pointer.IsPrimary)
        {
            if (point.Properties.IsLeftButtonPressed)
            { 
                e.Handled = true;
                if (IsDragging is false)
                {
                    // Example: a press at (10,10) and a move to (11,13) gives a difference of
                    // (1,3), which is inside (2,4), so nothing happens. A move to (12,10) gives an
                    // X difference of 2, which is not below 2, so the drag starts.
                    var diff = e.GetPosition(this) - _pressedPoint;
                    if (Math.Abs(diff.X) < _tolerance.x &&
                        Math.Abs(diff.Y) < _tolerance.y)
                    {
                        return;
                    }

                    IsDragging = true;
                    // Capture keeps move and release events coming to this control after the
                    // pointer leaves its bounds.
                    e.Pointer.Capture(this);
                    RaiseEvent(new DragEventArgs(DragStartedEvent, this, e));
                }
                
                // Raised on the same move that starts the drag as well, so DragStarted is always
                // followed at once by one DragDelta.
                RaiseEvent(new DragEventArgs(DragDeltaEvent, this, e));
            }
        }
    }

    protected override void OnPointerReleased(PointerReleasedEventArgs e)
    {
        base.OnPointerReleased(e);

        if (IsPressed && e.Pointer.IsPrimary && e.InitialPressMouseButton == MouseButton.Left)
        {
            IsPressed = false;
            e.Handled = true;
            _downStopwatch.Stop();

            // A finished drag raises DragCompleted and returns before the click check, so it never
            // counts as a click.
            if (IsDragging is true)
            {
                IsDragging = false;
                RaiseEvent(new RoutedEventArgs(DragCompletedEvent));
                return;
            }
            
            // A click needs a hold shorter than 500 ms and a release point that hits this control
            // or a visual descendant of it. Releasing outside the control, or after a long hold,
            // gives no click.
            if (_downStopwatch.ElapsedMilliseconds < 500 &&
                this.GetVisualsAt(e.GetPosition(this)).
                    Any(c => this == c || this.IsVisualAncestorOf(c)))
            {
                OnClick();
            }
        }
    }

    /// <summary>
    /// Runs when capture is taken away, for example after the capture set when a drag started. It
    /// clears the press and closes an open drag so DragCompleted is still raised.
    /// </summary>
    protected override void OnPointerCaptureLost(PointerCaptureLostEventArgs e)
    {
        base.OnPointerCaptureLost(e);

        if (e.Pointer.IsPrimary)
        {
            IsPressed = false;

            if (IsDragging)
            {
                IsDragging = false;
                RaiseEvent(new RoutedEventArgs(DragCompletedEvent));
            }
        }
    }

    /// <summary>
    /// Losing focus ends a press or drag the same way capture loss does.
    /// </summary>
    protected override void OnLostFocus(RoutedEventArgs e)
    {
        base.OnLostFocus(e);

        IsPressed = false;

        if (IsDragging)
        {
            IsDragging = false;
            RaiseEvent(new RoutedEventArgs(DragCompletedEvent));
        }
    }

    protected override void OnPointerEntered(PointerEventArgs e)
    {
        base.OnPointerEntered(e);

        PseudoClasses.Add(":pointerover");
    }

    protected override void OnPointerExited(PointerEventArgs e)
    {
        base.OnPointerExited(e);

        PseudoClasses.Remove(":pointerover");
    }

    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
    {
        base.OnPropertyChanged(change);

        if (change.Property == IsPressedProperty)
        {
            UpdatePseudoClasses();
        }
        else if (change.Property == CommandProperty)
        {
            if (change.OldValue is ICommand oldCommand)
            {
                oldCommand.CanExecuteChanged -= CanExecuteChanged;
            }

            if (change.NewValue is ICommand newCommand)
            {
                newCommand.CanExecuteChanged += CanExecuteChanged;
            }

            // After swapping subscriptions, the new command is checked once so the enabled state
            // matches it straight away.
            CanExecuteChanged(Command, CommandParameter);
        }
        else if (change.Property == CommandParameterProperty)
        {
            // Evaluates CanExecute with the new parameter value.
            CanExecuteChanged(Command, change.NewValue);
        }
    }

    private void CanExecuteChanged(object? sender, EventArgs e)
    {
        CanExecuteChanged(Command, CommandParameter);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void CanExecuteChanged(ICommand? command, object? parameter)
    {
        // While the control is detached from the logical tree, no check is made and
        // _commandCanExecute keeps its previous value.
        if (((ILogical)this).IsAttachedToLogicalTree is false)
        {
            return;
        }

        // A null command gives null, which is not false, so the result is true. Only an explicit
        // false from CanExecute disables the control.
        var canExecute = command?.CanExecute(parameter) != false;

        // UpdateIsEffectivelyEnabled is only called when the result actually changes.
        if (canExecute != _commandCanExecute)
        {
            _commandCanExecute = canExecute;
            UpdateIsEffectivelyEnabled();
        }
    }

    private void OnClick()
    {
        if (IsEffectivelyEnabled)
        {
            var clickArgs = new RoutedEventArgs(ClickEvent);
            RaiseEvent(clickArgs);

            // Click handlers run first. If any handler marks the event handled, the command is
            // skipped, and CanExecute is checked again right before Execute.
            if (!clickArgs.Handled && Command is { } command && command.CanExecute(CommandParameter) is true)
            {
                command.Execute(CommandParameter);
                clickArgs.Handled = true;
            }
        }
    }

    private void UpdatePseudoClasses()
    {
        PseudoClasses.Set(":pressed", IsPressed);
    }
}

/// <summary>
/// Carries the pointer event that caused a drag, so handlers can read the pointer and its positions
/// relative to any visual.
/// </summary>
public class DragEventArgs(RoutedEvent routedEvent, DraggableClickableControl source, PointerEventArgs pointerEventArgs)
    : RoutedEventArgs(routedEvent, source)
{
    private PointerEventArgs PointerEventArgs { get; } = pointerEventArgs;

    public IPointer Pointer => PointerEventArgs.Pointer;

    public Point GetPosition(Visual relativeTo)
    {
        return PointerEventArgs.GetPosition(relativeTo);
    }

    public PointerPoint GetCurrentPoint(Visual relativeTo)
    {
        return PointerEventArgs.GetCurrentPoint(relativeTo);
    }
}
