/*
 * Builds the parts of the side bar settings page as static factory methods, each taking a service
 * provider and returning a new object. The parts are a paging panel wired to the page's handlers,
 * an item cell with an icon and a title bound to its data context, an items presenter, a small
 * indicator dot, solid brushes and two wrap panels. Only the paging panel and the indicator use
 * the context from CreateContext: one for its root object, the other for its name scope.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.MarkupExtensions.CompiledBindings;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using JalviRa.UI.Controls;
using JalviRa.UI.SideBars.ViewModels.Apps;
using JalviRa.Utils.Converters;

namespace JalviRa.UI.Settings.Views.Pages;

public partial class SideBarPage
{
    private partial class XamlClosure_25
    {
        public static object Build_9(IServiceProvider serviceProvider)
        {
            // The context gives access to the page instance as RootObject. Its handlers are
            // attached to this panel so page and page count changes reach the page.
            var context = CreateContext(serviceProvider);
            // PanelWidth 216 holds exactly six 36-wide items. The row and column counts come from
            // MiniAppsViewModel, so the panel pages with the same counts as the view model.
            var pagePanel = new PagePanel
            {
                ItemWidth = 36,
                ItemHeight = 32,
                PanelWidth = 216d,
                RowPerPage = MiniAppsViewModel.RowPerPage,
                ColumnPerPage = MiniAppsViewModel.ColumnPerPage,
            };
            // Each call builds and wires a separate panel, so every built panel raises events into
            // the same page instance.
            pagePanel.PageChanged += context.RootObject.PagePanel_PageChanged;
            pagePanel.PageCountChanged += context.RootObject.PagePanel_PageCountChanged;
            return pagePanel;
        }

        public static object Build_10(IServiceProvider serviceProvider)
        {
            // The 36 by 32 cell matches the PagePanel ItemWidth and ItemHeight, so one cell fills
            // one slot.
            var grid = new Grid
            {
                Width = 36d,
                Height = 32d,
                Background = new ImmutableSolidColorBrush(16777215u),
            };

            var stackPanel = new StackPanel
            {
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center,
                Spacing = 2d,
            };
            grid.Children.Add(stackPanel);

            var icon = new Image();
            stackPanel.Children.Add(icon);
            // A one-step compiled path reads a property of the data context through an
            // INotifyPropertyChanged accessor, so the image updates when that property changes.
            icon.Bind(Image.SourceProperty, new CompiledBindingExtension(
                new CompiledBindingPathBuilder(1)
                    .Property(CompiledAvaloniaXaml.XamlIlHelpers.hhi(), PropertyInfoAccessorFactory.CreateInpcPropertyAccessor)
                    .Build())
            {
                // The converter turns the bound value into the image source.
                Converter = MiniAppInfoToIconConverter.Instance,
            });
            icon.Width = 12d;
            icon.Height = 12d;
            icon.Stretch = Stretch.Uniform;

            var title = new TextBlock();
            stackPanel.Children.Add(title);
            // Bound the same way as the icon but with no converter, so the property value is shown
            // as text.
            title.Bind(TextBlock.TextProperty, new CompiledBindingExtension(
                new CompiledBindingPathBuilder(1)
                    .Property(CompiledAvaloniaXaml.XamlIlHelpers.hhk(), PropertyInfoAccessorFactory.CreateInpcPropertyAccessor)
                    .Build()));
            title.FontSize = 6d;
            title.LineHeight = 9d;
            title.HorizontalAlignment = HorizontalAlignment.Center;

            return grid;
        }

        public static object Build_11(IServiceProvider serviceProvider)
        {
            // The item controls are placed inside this presenter.
            return new ItemsPresenter();
        }

        public static object Build_12(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            var border = new Border();
            // Template priority ranks below local values and triggered styles, so those can still
            // replace these values.
            border.SetValue<IBrush>(Border.BackgroundProperty, new ImmutableSolidColorBrush(16777215u), BindingPriority.Template);
            border.SetValue<Thickness>(Decorator.PaddingProperty, new Thickness(2d, 2d, 2d, 2d), BindingPriority.Template);

            var rectangle = new Rectangle();
            border.Child = rectangle;
            rectangle.Name = "Rectangle";
            // The rectangle is named and registered in the name scope, so code or styles can find
            // it by the name "Rectangle".
            context.AvaloniaNameScope.Register("Rectangle", rectangle);
            rectangle.SetValue<double>(Layoutable.WidthProperty, 3d, BindingPriority.Template);
            rectangle.SetValue<double>(Layoutable.HeightProperty, 3d, BindingPriority.Template);
            // At 3 by 3 with radii of 1.5, half the size, the rectangle draws as a circle. Its
            // base opacity is 0.3.
            rectangle.SetValue<double>(Visual.OpacityProperty, 0.3, BindingPriority.Template);
            rectangle.SetValue<IBrush>(Shape.FillProperty, new ImmutableSolidColorBrush(uint.MaxValue), BindingPriority.Template);
            rectangle.SetValue<double>(Rectangle.RadiusXProperty, 1.5, BindingPriority.Template);
            rectangle.SetValue<double>(Rectangle.RadiusYProperty, 1.5, BindingPriority.Template);
            rectangle.SetValue<double>(Shape.StrokeThicknessProperty, 0d, BindingPriority.Template);

            return border;
        }

        public static object Build_13(IServiceProvider serviceProvider)
        {
            // Each call returns a new mutable brush rather than a shared instance.
            return new SolidColorBrush
            {
                Color = Color.FromUInt32(268435456u)
            };
        }

        public static object Build_14(IServiceProvider serviceProvider)
        {
            return new SolidColorBrush
            {
                Color = Color.FromUInt32(268435456u)
            };
        }

        public static object Build_15(IServiceProvider serviceProvider)
        {
            return new SolidColorBrush
            {
                Color = Color.FromUInt32(436207616u)
            };
        }

        public static object Build_16(IServiceProvider serviceProvider)
        {
            var wrapPanel = new WrapPanel();
            // Item and line spacing of 12 are set at template priority, so a local value still
            // takes precedence.
            wrapPanel.SetValue<double>(WrapPanel.ItemSpacingProperty, 12d, BindingPriority.Template);
            wrapPanel.SetValue<double>(WrapPanel.LineSpacingProperty, 12d, BindingPriority.Template);
            return wrapPanel;
        }

        public static object Build_18(IServiceProvider serviceProvider)
        {
            var wrapPanel = new WrapPanel();
            wrapPanel.SetValue<double>(WrapPanel.ItemSpacingProperty, 12d, BindingPriority.Template);
            wrapPanel.SetValue<double>(WrapPanel.LineSpacingProperty, 12d, BindingPriority.Template);
            return wrapPanel;
        }
    }
}
