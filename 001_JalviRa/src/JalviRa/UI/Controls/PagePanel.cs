/*
 * Lays children out as pages of RowPerPage by ColumnPerPage items placed side by side
 * horizontally, and moves between pages through the X of a translate transform. Measure counts the
 * pages and wires pointer handlers onto the ancestor ItemsControl only when there is more than one
 * page. It then reports the page count and sizes the panel to hold all pages; Arrange places each
 * child. A drag of more than 30 units changes the page by at most one and animates to it. A
 * release before that animates back.
 */
using Avalonia;
using Avalonia.Animation;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Media;
using Avalonia.Styling;
using Avalonia.VisualTree;
using System;
using System.Threading.Tasks;

namespace JalviRa.UI.Controls;

internal class PagePanel : Canvas
{
    private int _pageCount;
    private int _currentPageIndex;

    public int RowPerPage { get; set; } = 1;

    private int _columnPerPage = 6;

    // 列间距为每列的右侧空白
    private const double ColumnPadding = 0;

    /// <summary>
    /// Rows actually used per page: RowPerPage capped by the rows the children fill. Measure sets
    /// it and Arrange reads it.
    /// </summary>
    private int _realTotalRowPerPage;

    private int _itemHeight;

    /// <summary>
    /// Changing an item size recomputes the side margin and the size Arrange gives every child.
    /// </summary>
    public int ItemHeight
    {
        get => _itemHeight;
        set
        {
            _itemHeight = value;
            UpdateMarginH();
            _tempRect = new Rect(0, 0, ItemWidth, _itemHeight);
        }
    }

    private int _itemWidth;

    public int ItemWidth
    {
        get => _itemWidth;
        set
        {
            _itemWidth = value;
            UpdateMarginH();
            _tempRect = new Rect(0, 0, ItemWidth, _itemHeight);
        }
    }

    private double _panelWidth;

    public double PanelWidth
    {
        get => _panelWidth;
        set
        {
            _panelWidth = value;
            UpdateMarginH();
        }
    }

    /// <summary>
    /// Half of a page's leftover width per column, so each item has this much space on both sides.
    /// </summary>
    private double _marginH;

    private Rect _tempRect;

    private TranslateTransform _panelTransform;

    public PagePanel()
    {
        _panelTransform = new TranslateTransform();
        RenderTransform = _panelTransform;
    }

    /// <summary>
    /// Sets the index as given and animates to it; unlike a drag, it raises no PageChanged.
    /// </summary>
    public void SlideToPage(int page)
    {
        _currentPageIndex = page;
        StartSlideAnimation();
    }

    public event EventHandler<int>? PageCountChanged;

    private void OnPageCountChanged()
    {
        // If the page count shrinks so the current page no longer exists, the panel returns to
        // page 0.
        if (_pageCount <= _currentPageIndex)
        {
            ResetPanel();
        }

        PageCountChanged?.Invoke(this, _pageCount);
    }

    public event EventHandler<int>? PageChanged;

    private void OnPageChanged()
    {
        PageChanged?.Invoke(this, _currentPageIndex);
    }

    public int ColumnPerPage
    {
        get => _columnPerPage;
        set
        {
            if (_columnPerPage != value)
            {
                _columnPerPage = value;
                UpdateMarginH();
            }
        }
    }

    private void UpdateMarginH()
    {
        // Example: PanelWidth 600 with 6 columns of ItemWidth 80 leaves 120, giving 10 per side.
        // Column c then starts at 80c + (2c+1)·10, so column 0 at 10 and column 5 at 510, ending
        // at 590.
        _marginH = (PanelWidth - ColumnPerPage * ItemWidth) / (ColumnPerPage * 2);
    }

    protected override Size MeasureOverride(Size constraint)
    {
        // Decimal division keeps the fraction for the ceiling: 13 children at 1×6 per page give 3
        // pages; no children give 0.
        _pageCount = (int)Math.Ceiling((decimal)Children.Count / (RowPerPage * ColumnPerPage));
        var itemsControl = this.FindAncestorOfType<ItemsControl>();
        if (itemsControl is null)
        {
            throw new InvalidOperationException("ItemsControl not found");
        }

        if (_pageCount > 1)
        {
            // Handlers are removed before being added, so repeated measure passes do not stack
            // duplicates. Press and release use the tunnel route, so the ItemsControl sees them
            // before the items do.
            itemsControl.RemoveHandler(PointerPressedEvent, Panel_PreviewMouseDown);
            itemsControl.PointerMoved -= Panel_PreviewMouseMove;
            itemsControl.RemoveHandler(PointerReleasedEvent, Panel_PreviewMouseUp);

            itemsControl.AddHandler(PointerPressedEvent, Panel_PreviewMouseDown,
                RoutingStrategies.Direct | RoutingStrategies.Tunnel);
            itemsControl.PointerMoved += Panel_PreviewMouseMove;
            itemsControl.AddHandler(PointerReleasedEvent, Panel_PreviewMouseUp,
                RoutingStrategies.Direct | RoutingStrategies.Tunnel);
        }
        else
        {
            itemsControl.RemoveHandler(PointerPressedEvent, Panel_PreviewMouseDown);
            itemsControl.PointerMoved -= Panel_PreviewMouseMove;
            itemsControl.RemoveHandler(PointerReleasedEvent, Panel_PreviewMouseUp);
        }

        // Raised on every measure pass, whether or not the count changed.
        OnPageCountChanged();
        //取 最大页数存在的行数
        var maxRowCount = (int)Math.Ceiling((decimal)Children.Count / ColumnPerPage);
        //行数等于最大页数存在的行数和每页行数 中最小的那个数字
        _realTotalRowPerPage = Math.Min(RowPerPage, maxRowCount);
        return new Size(_pageCount * PanelWidth, _realTotalRowPerPage * _itemHeight);
    }

    //排列 子元素位置
    protected override Size ArrangeOverride(Size arrangeSize)
    {
        try
        {
            var currentPage = 0;
            // Walks page by page. After a page's last slot is placed, rowIndex is set to -1 and
            // the column loop breaks, so the increment restarts at row 0 of the next page. It
            // returns once the index passes the last child: with 13 children, 1 row and 6 columns,
            // the pages get 0–5, 6–11 and 12.
            for (var rowIndex = 0; rowIndex < _realTotalRowPerPage; rowIndex++)
            {
                for (var columnIndex = 0; columnIndex < ColumnPerPage; columnIndex++)
                {
                    //计算当前 索引
                    var currentIndex = _realTotalRowPerPage * ColumnPerPage * currentPage + ColumnPerPage * rowIndex +
                                       columnIndex;
                    if (currentIndex >= Children.Count)
                    {
                        return arrangeSize;
                    }

                    //若当前索引存在
                    //确定 x坐标位置 == Panel宽*跳过前几页 + 控件宽*列索引 + ( 列间距*列索引 + 列间距/2) + 横边距
                    var x = PanelWidth * currentPage +
                            ItemWidth * columnIndex +
                            columnIndex * ColumnPadding +
                            (columnIndex * 2 + 1) * _marginH;
                    // Each row adds one extra unit: with ItemHeight 50, row 1 starts at y 51.
                    var y = ItemHeight * rowIndex + rowIndex;
                    // Only the size of _tempRect is reused, as set by the ItemWidth and ItemHeight
                    // setters.
                    _tempRect = new Rect(x, y, _tempRect.Width, _tempRect.Height);
                    Children[currentIndex].Arrange(_tempRect);

                    //判断是否要另起一页
                    if (currentIndex >= _realTotalRowPerPage * ColumnPerPage * (currentPage + 1) - 1)
                    {
                        currentPage++;
                        rowIndex = -1;
                        break;
                    }
                }
            }
        }
        catch
        {
        }
        return arrangeSize;
    }

    private void Panel_PreviewMouseDown(object? sender, PointerPressedEventArgs e)
    {
        // Presses during a slide or return animation are ignored.
        if (_isPlayingAnimation)
        {
            return;
        }

        _downX = e.GetPosition(this).X;

        // The transform's X at press time anchors the drag and is the target of the return
        // animation.
        _downTransformX = _panelTransform.X;

        _isMouseDown = true;
    }


    private const int TriggerDistance = 30;

    private async void Panel_PreviewMouseMove(object? sender, PointerEventArgs e)
    {
        if (_isMouseDown == false)
        {
            return;
        }

        var deltaX = e.GetPosition(this).X - _downX;

        _panelTransform.X = _downTransformX + deltaX;
        // Dragging right past 30 units moves to the previous page, and left moves to the next. At
        // either end the index stays put, but the slide still runs back to that page. Clearing
        // _isMouseDown limits one drag to one page change and keeps the release from starting a
        // return animation. The pointer stays captured while the slide runs.
        if (deltaX > TriggerDistance)
        {
            if (_currentPageIndex > 0)
            {
                _currentPageIndex--;
                OnPageChanged();
            }

            _isMouseDown = false;

            e.Pointer.Capture(this);
            await StartSlideAnimation();
            e.Pointer.Capture(null);
        }
        else if (deltaX < -TriggerDistance)
        {
            if (_currentPageIndex < _pageCount - 1)
            {
                _currentPageIndex++;
                OnPageChanged();
            }

            _isMouseDown = false;

            e.Pointer.Capture(this);
            await StartSlideAnimation();
            e.Pointer.Capture(null);
        }
    }

    private void Panel_PreviewMouseUp(object? sender, PointerReleasedEventArgs e)
    {
        if (_isMouseDown == false)
        {
            return;
        }

        _isMouseDown = false;

        StartReturnAnimation();
    }

    private async Task StartSlideAnimation()
    {
        // Target offset for the current page: page 2 with PanelWidth 600 gives -1200. Keyframes
        // start from the transform's current X, so the slide continues from where the drag left
        // it. FillMode.Forward holds the end value, and SpeedRatio 0.9 stretches 200 ms to about
        // 222 ms.
        var toValue = -PanelWidth * _currentPageIndex;
        var animation = new Animation
        {
            Duration = TimeSpan.FromMilliseconds(200),
            SpeedRatio = 0.9,
            FillMode = FillMode.Forward,
            Children =
            {
                new KeyFrame
                {
                    Setters = { new Setter(TranslateTransform.XProperty, _panelTransform.X) },
                    Cue = new Cue(0)
                },
                new KeyFrame
                {
                    Setters = { new Setter(TranslateTransform.XProperty, toValue) },
                    Cue = new Cue(1)
                }
            }
        };
        _isPlayingAnimation = true;
        await animation.RunAsync(this);
        _isPlayingAnimation = false;
    }

    private async Task StartReturnAnimation()
    {
        // Same shape as the slide, but over 50 ms back to the X recorded at press.
        var toValue = _downTransformX;
        var animation = new Animation
        {
            Duration = TimeSpan.FromMilliseconds(50),
            SpeedRatio = 0.9,
            FillMode = FillMode.Forward,
            Children =
            {
                new KeyFrame
                {
                    Setters = { new Setter(TranslateTransform.XProperty, _panelTransform.X) },
                    Cue = new Cue(0)
                },
                new KeyFrame
                {
                    Setters = { new Setter(TranslateTransform.XProperty, toValue) },
                    Cue = new Cue(1)
                }
            }
        };
        _isPlayingAnimation = true;
        await animation.RunAsync(this);
        _isPlayingAnimation = false;
    }

    private double _downX;

    private double _downTransformX;

    private bool _isMouseDown;

    private bool _isPlayingAnimation;

    public void ResetPanel()
    {
        // A fresh transform puts the offset back at 0; PageChanged is raised with a null sender.
        _panelTransform = new TranslateTransform();
        RenderTransform = _panelTransform;
        _currentPageIndex = 0;
        PageChanged?.Invoke(null, _currentPageIndex);
    }
}
