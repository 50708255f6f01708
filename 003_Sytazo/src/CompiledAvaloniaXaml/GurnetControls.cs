/*
 * Builds in code the Avalonia control themes and geometries for PromptBox, ShadowContainer,
 * ImageRotateLoading and CheckBox, and forwards the other theme builders to where they are
 * defined. The closure class is private, so the internal static Build methods are the way in from
 * outside, and each one maps to one Build_n of XamlClosure_6. A theme is a ControlTheme of setters
 * plus nested styles whose selectors reach parts of the control's template by name. Each
 * template's content is produced later through a function pointer to a sibling Build_n. The
 * CheckBox theme stacks per-state styles from AddCheckBoxState and depends on the order they are
 * added in.
 */
using System;
using Avalonia;
using Avalonia.Animation;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Media;
using Avalonia.Styling;
using Sytazo.GurnetUi.Controls;
using Button = Sytazo.GurnetUi.Controls.Button;
using CheckBox = Sytazo.GurnetUi.Controls.CheckBox;

namespace CompiledAvaloniaXaml
{
    /// <summary>
    /// The members of the "Controls/GurnetControls.xaml" closure that the compiled files call but do not hold: the
    /// themes that have no compiled form left (PromptBox, ShadowContainer, ImageRotateLoading, CheckBox and the
    /// check-mark geometries), the builders that hand over to a theme written elsewhere, and the namespace singletons.
    /// Templates: GurnetControls.Templates.cs.
    /// </summary>
    public partial class AvaloniaResources
    {
        /// <summary>
        /// Its singleton is the one extra object in the context that CreateContext builds for this
        /// closure.
        /// </summary>
        private static class GurnetControlsNamespaceInfo
        {
            public static readonly object Singleton = XamlIlXmlNamespaceInfo.Singleton;
        }

        private static class ShadowContainerStylesNamespaceInfo
        {
            public static readonly object Singleton = XamlIlXmlNamespaceInfo.Singleton;
        }

        // The closure is private; BaseAccentResources and the Sytazo.GurnetUi code reach its builders through these.
        internal static object BuildButtonTheme(IServiceProvider provider) => XamlClosure_6.Build_1(provider);

        /// <summary>
        /// e.g. IconButtonBuilder.Build_1 in BaseAccentResources calls this, which calls Build_3,
        /// which returns IconButtonTheme.CreateTheme().
        /// </summary>
        internal static object BuildIconButtonTheme(IServiceProvider provider) => XamlClosure_6.Build_3(provider);

        internal static object BuildIconButtonTemplate(IServiceProvider provider) => XamlClosure_6.Build_4(provider);

        internal static object BuildImageButtonTheme(IServiceProvider provider) => XamlClosure_6.Build_5(provider);

        internal static object BuildRadioButtonTheme(IServiceProvider provider) => XamlClosure_6.Build_13(provider);

        internal static object BuildIconRadioButtonTemplate(IServiceProvider provider) => XamlClosure_6.Build_16(provider);

        internal static object BuildImageRadioButtonTemplate(IServiceProvider provider) => XamlClosure_6.Build_18(provider);

        internal static object BuildPromptBoxTheme(IServiceProvider provider) => XamlClosure_6.Build_19(provider);

        internal static object BuildImageRotateLoadingTheme(IServiceProvider provider) => XamlClosure_6.Build_23(provider);

        /// <summary>
        /// Build_25 and Build_26 only parse path data, so these two builders ignore the provider
        /// they are given.
        /// </summary>
        internal static object BuildIndeterminateIcon(IServiceProvider provider) => XamlClosure_6.Build_25(provider);

        internal static object BuildCheckedIcon(IServiceProvider provider) => XamlClosure_6.Build_26(provider);

        internal static object BuildCheckBoxTheme(IServiceProvider provider) => XamlClosure_6.Build_27(provider);

        private partial class XamlClosure_6
        {
            /// <summary>
            /// A Styles-typed context over the closure's resource file, carrying
            /// GurnetControlsNamespaceInfo.Singleton as its one extra object.
            /// </summary>
            private static XamlIlContext.Context<Styles> CreateContext(IServiceProvider provider) =>
                new(provider, new object[] { GurnetControlsNamespaceInfo.Singleton }, "avares://Sytazo.GurnetUi.Avalonia/Controls/GurnetControls.xaml");

            /// <summary>
            /// The IconButton and IconRadioButton themes come from factory methods on their own
            /// theme classes, so Build_3 and Build_15 ignore the provider.
            /// </summary>
            public static object Build_3(IServiceProvider provider) => IconButtonTheme.CreateTheme();

            public static object Build_7(IServiceProvider provider) => XamlClosure_15.Build_1(provider);

            public static object Build_15(IServiceProvider provider) => IconRadioButtonTheme.Create();

            /// <summary>
            /// The route crosses between the two classes: AvaloniaResources asks
            /// BaseAccentResources for the ImageRadioButton theme, and it is built there in
            /// ImageRadioButtonBuilder.BuildTheme.
            /// </summary>
            public static object Build_17(IServiceProvider provider) => BaseAccentResources.BuildImageRadioButtonTheme(provider);

            /// <summary>
            /// PromptBox theme: the sizes, margins and brushes of the prompt window, the template of Build_20, and the
            /// looks of its primary, secondary and close buttons.
            /// </summary>
            public static unsafe object Build_19(IServiceProvider provider)
            {
                // Every setter below is a default for PromptBox, and a value set locally on the
                // control overrides it.
                var theme = new ControlTheme { TargetType = typeof(PromptBox) };
                // The prompt is at least 320 wide and 118 high and may grow with its content.
                theme.Add(new Setter(Layoutable.MinWidthProperty, 320d));
                theme.Add(new Setter(Layoutable.MinHeightProperty, 118d));
                theme.Add(new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(4)));
                theme.Add(new Setter(TemplatedControl.FontSizeProperty, 14d));
                theme.Add(new Setter(PromptBox.TitleFontSizeProperty, 14d));
                // 700 is the bold weight.
                theme.Add(new Setter(PromptBox.TitleFontWeightProperty, (FontWeight)700));
                // Thickness takes left, top, right and bottom, so the title and the content each
                // get 12 below them, and the icon gets 2 on its left and 8 on its right.
                theme.Add(new Setter(PromptBox.TitleMarginProperty, new Thickness(0, 0, 0, 12)));
                theme.Add(new Setter(PromptBox.ContentMarginProperty, new Thickness(0, 0, 0, 12)));
                theme.Add(new Setter(PromptBox.IconMarginProperty, new Thickness(2, 0, 8, 0)));
                theme.Add(new Setter(PromptBox.ButtonAreaMarginProperty, new Thickness(0, 6, 0, 0)));
                // 24 on the left, right and bottom, and 26 on the top.
                theme.Add(new Setter(TemplatedControl.PaddingProperty, new Thickness(24, 26, 24, 24)));
                theme.Add(new Setter(PromptBox.CloseButtonMarginProperty, new Thickness(12)));
                theme.Add(new Setter(Layoutable.UseLayoutRoundingProperty, true));
                // Brushes are dynamic resources looked up by key, so they follow whichever
                // dictionary supplies brush-text-gray-primary and similar keys, and they change
                // when it does.
                theme.Add(new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("brush-text-gray-primary")));
                theme.Add(new Setter(PromptBox.TitleForegroundProperty, new DynamicResourceExtension("brush-text-gray-primary")));
                theme.Add(new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("brush-background-white")));
                // Build_20 makes the template content whenever the template is applied. Its
                // address reaches the deferred factory as a native integer, which is why the
                // method is marked unsafe.
                theme.Add(new Setter(TemplatedControl.TemplateProperty, new ControlTemplate
                {
                    Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>(
                        (nint)(delegate*<IServiceProvider, object>)&Build_20, provider)
                }));

                // Matches a Button (the alias at the top) inside this PromptBox's template that
                // carries the given style class; OfType matches that exact type and not types
                // derived from it.
                Selector TemplateButton(string styleClass) =>
                    Selectors.Nesting(null).Template().OfType(typeof(Button)).Class(styleClass);
                // Sets size and shape for every prompt button; a button that also carries the
                // primary or secondary class takes its colours from the styles that follow.
                theme.Add(StateStyle(TemplateButton("Styled_PromptBox_Button"),
                    new Setter(Layoutable.MinWidthProperty, 65d),
                    new Setter(Layoutable.HeightProperty, 32d),
                    new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(4)),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(16, 0, 16, 0))));
                // The primary look switches its fill between the brand normal, hover and pressed
                // brushes.
                theme.Add(StateStyle(TemplateButton("Styled_PromptBox_PrimaryButton"),
                    new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("brush-brand-normal")),
                    new Setter(Button.HoverBackgroundProperty, new DynamicResourceExtension("brush-brand-hover")),
                    new Setter(Button.PressedBackgroundProperty, new DynamicResourceExtension("brush-brand-pressed"))));
                // The secondary look keeps a transparent fill in every state and shows its state
                // only through the border and the text, which switch to the brand hover and
                // pressed brushes.
                theme.Add(StateStyle(TemplateButton("Styled_PromptBox_SecondaryButton"),
                    new Setter(TemplatedControl.BackgroundProperty, Brushes.Transparent),
                    new Setter(Button.HoverBackgroundProperty, Brushes.Transparent),
                    new Setter(Button.PressedBackgroundProperty, Brushes.Transparent),
                    new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                    new Setter(TemplatedControl.BorderBrushProperty, new DynamicResourceExtension("brush-border-secondary")),
                    new Setter(Button.HoverBorderBrushProperty, new DynamicResourceExtension("brush-brand-hover")),
                    new Setter(Button.PressedBorderBrushProperty, new DynamicResourceExtension("brush-brand-pressed")),
                    new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("brush-text-gray-primary")),
                    new Setter(Button.HoverForegroundProperty, new DynamicResourceExtension("brush-brand-hover")),
                    new Setter(Button.PressedForegroundProperty, new DynamicResourceExtension("brush-brand-pressed"))));
                // The close button is an IconButton: a 16 by 16 cross.
                theme.Add(StateStyle(Selectors.Nesting(null).Template().OfType(typeof(IconButton)).Name("PART_CloseButton"),
                    new Setter(Layoutable.WidthProperty, 16d),
                    new Setter(Layoutable.HeightProperty, 16d),
                    new Setter(IconButton.DataProperty, StreamGeometry.Parse(
                        "M3.7,2.3 L8,6.6 L12.3,2.3 L13.7,3.7 L9.4,8 L13.7,12.3 L12.3,13.7 L8,9.4 L3.7,13.7 L2.3,12.3 L6.6,8 L2.3,3.7 Z"))));
                return theme;
            }

            /// <summary>
            /// ShadowContainer theme; the shadow classes (Bottom, Middle, Top with R4, R8, R12) are in ShadowContainerStyles.
            /// </summary>
            public static unsafe object Build_21(IServiceProvider provider)
            {
                // Stretching the content both ways makes the wrapped content fill the container by
                // default.
                var theme = new ControlTheme { TargetType = typeof(ShadowContainer) };
                theme.Add(new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Stretch));
                theme.Add(new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Stretch));
                theme.Add(new Setter(TemplatedControl.TemplateProperty, new ControlTemplate
                {
                    Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>(
                        (nint)(delegate*<IServiceProvider, object>)&Build_22, provider)
                }));
                return theme;
            }

            /// <summary>
            /// ImageRotateLoading theme: its image turns once a second for as long as it is shown.
            /// </summary>
            public static unsafe object Build_23(IServiceProvider provider)
            {
                // As with the other themes here, the template content is left to a sibling
                // builder, Build_24.
                var theme = new ControlTheme { TargetType = typeof(ImageRotateLoading) };
                theme.Add(new Setter(TemplatedControl.TemplateProperty, new ControlTemplate
                {
                    Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>(
                        (nint)(delegate*<IServiceProvider, object>)&Build_24, provider)
                }));
                // Targets the Image named PART_Image inside the template; the animation runs while
                // this style applies to it.
                var rotate = new Style { Selector = Selectors.Nesting(null).Template().OfType(typeof(Image)).Name("PART_Image") };
                // Cue 0 and cue 1 mark the start and end of each one-second run, and the angle
                // goes from 0 to 360. Because 360 and 0 are the same position, each repeat starts
                // where the last one ended, with no jump.
                rotate.Animations.Add(new Animation
                {
                    Duration = TimeSpan.FromSeconds(1),
                    IterationCount = IterationCount.Infinite,
                    Children =
                    {
                        new KeyFrame { Cue = new Cue(0d), Setters = { new Setter(RotateTransform.AngleProperty, 0d) } },
                        new KeyFrame { Cue = new Cue(1d), Setters = { new Setter(RotateTransform.AngleProperty, 360d) } },
                    }
                });
                theme.Add(rotate);
                return theme;
            }

            /// <summary>
            /// "Geometry.IndeterminateIcon": the bar of a half-ticked check box, in a 16 by 16 box.
            /// </summary>
            public static object Build_25(IServiceProvider provider) => StreamGeometry.Parse("M4,7 L12,7 L12,9 L4,9 Z");

            /// <summary>
            /// "Geometry.CheckedIcon": the tick of a check box, in a 16 by 16 box.
            /// </summary>
            public static object Build_26(IServiceProvider provider) =>
                StreamGeometry.Parse("M6.5,11.6 L3.4,8.5 L4.8,7.1 L6.5,8.8 L11.2,4.1 L12.6,5.5 Z");

            /// <summary>
            /// CheckBox theme: a box (PART_NormalStateIcon) that takes the state brushes, the tick or the bar over it, and
            /// the content beside it. Each state falls back the way the button themes do, e.g. CheckedHoverBackground,
            /// CheckedBackground, Background.
            /// </summary>
            public static unsafe object Build_27(IServiceProvider provider)
            {
                // TargetType is the CheckBox alias from the top of the file, not Avalonia's own
                // CheckBox.
                var theme = new ControlTheme { TargetType = typeof(CheckBox) };
                // A null FocusAdorner means no focus rectangle is drawn around the check box when
                // it has keyboard focus.
                theme.Add(new Setter(Control.FocusAdornerProperty, null));
                theme.Add(new Setter(Layoutable.UseLayoutRoundingProperty, true));
                theme.Add(new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));
                theme.Add(new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Left));
                // The padding is 8 on the left side only; top, right and bottom are 0.
                theme.Add(new Setter(TemplatedControl.PaddingProperty, new Thickness(8, 0, 0, 0)));
                theme.Add(new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("brush-text-gray-primary")));
                theme.Add(new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("brush-background-white")));
                theme.Add(new Setter(TemplatedControl.BorderBrushProperty, new DynamicResourceExtension("brush-border-quaternary")));
                theme.Add(new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1)));
                theme.Add(new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(2)));
                // The box is 16 by 16, the same size box the two geometries are drawn in, and
                // Uniform stretch scales an icon to fit without changing its aspect ratio.
                theme.Add(new Setter(CheckBox.BoxWidthProperty, 16d));
                theme.Add(new Setter(CheckBox.BoxHeightProperty, 16d));
                theme.Add(new Setter(CheckBox.BoxStretchProperty, Stretch.Uniform));
                // These are the keys that Build_26 and Build_25 are documented with, and the white
                // fill draws the tick or bar over the brand background of the checked and
                // indeterminate states.
                theme.Add(new Setter(CheckBox.CheckedBoxIconProperty, new DynamicResourceExtension("Geometry.CheckedIcon")));
                theme.Add(new Setter(CheckBox.IndeterminateBoxIconProperty, new DynamicResourceExtension("Geometry.IndeterminateIcon")));
                theme.Add(new Setter(CheckBox.FillProperty, new DynamicResourceExtension("brush-icon-white")));
                theme.Add(new Setter(CheckBox.CheckedBackgroundProperty, new DynamicResourceExtension("brush-brand-normal")));
                theme.Add(new Setter(CheckBox.CheckedBorderBrushProperty, new DynamicResourceExtension("brush-brand-normal")));
                theme.Add(new Setter(CheckBox.IndeterminateBackgroundProperty, new DynamicResourceExtension("brush-brand-normal")));
                theme.Add(new Setter(CheckBox.IndeterminateBorderBrushProperty, new DynamicResourceExtension("brush-brand-normal")));
                theme.Add(new Setter(TemplatedControl.TemplateProperty, new ControlTemplate
                {
                    Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>(
                        (nint)(delegate*<IServiceProvider, object>)&Build_28, provider)
                }));

                // The tick path becomes visible in the checked state, and the bar path in the
                // indeterminate state.
                theme.Add(StateStyle(StateSelector(false, ":checked").OfType(typeof(Path)).Name("PART_CheckedStateIcon"),
                    new Setter(Visual.IsVisibleProperty, true)));
                theme.Add(StateStyle(StateSelector(false, ":indeterminate").OfType(typeof(Path)).Name("PART_IndeterminateStateIcon"),
                    new Setter(Visual.IsVisibleProperty, true)));
                // Later styles win where several match: pressed over hover, checked over both, disabled last.
                AddCheckBoxState(theme, true, new[] { ":pointerover" }, null, "Hover");
                // For pressed, the chain is PressedForeground, then HoverForeground, then
                // Foreground, so an unset pressed value falls back to the hover value.
                AddCheckBoxState(theme, true, new[] { ":pressed" }, null, "Pressed", "Hover");
                AddCheckBoxState(theme, true, new[] { ":checked" }, "PART_CheckedStateIcon", "Checked");
                // Here the icon's Fill chain is CheckedHoverFill, CheckedFill, Fill, and only the
                // tick path gets it.
                AddCheckBoxState(theme, true, new[] { ":checked", ":pointerover" }, "PART_CheckedStateIcon", "CheckedHover", "Checked");
                AddCheckBoxState(theme, true, new[] { ":indeterminate" }, "PART_IndeterminateStateIcon", "Indeterminate");
                AddCheckBoxState(theme, true, new[] { ":indeterminate", ":pointerover" }, "PART_IndeterminateStateIcon", "IndeterminateHover", "Indeterminate");
                // The disabled states pass false for enabledOnly, unlike the six states above.
                AddCheckBoxState(theme, false, new[] { ":disabled" }, null, "Disabled");
                AddCheckBoxState(theme, false, new[] { ":checked", ":disabled" }, "PART_CheckedStateIcon", "CheckedDisabled", "Disabled");
                AddCheckBoxState(theme, false, new[] { ":indeterminate", ":disabled" }, "PART_IndeterminateStateIcon", "IndeterminateDisabled", "Disabled");
                // While disabled, the whole template root dims to the check box's DisabledOpacity,
                // on top of the disabled brushes.
                theme.Add(StateStyle(StateSelector(false, ":disabled").OfType(typeof(Grid)).Name("PART_TemplateRoot"),
                    new Setter(Visual.OpacityProperty, TemplatedParentBinding("DisabledOpacity"))));
                return theme;
            }

            /// <summary>
            /// Adds the styles of one check box state: the content foreground, the box background and border, and
            /// the fill of the icon shown in that state. Each value is the first set of prefix+name in the order
            /// given, then the plain name.
            /// </summary>
            private static void AddCheckBoxState(ControlTheme theme, bool enabledOnly, string[] classes, string? iconPart, params string[] prefixes)
            {
                // e.g. prefixes CheckedDisabled and Disabled with the name Foreground give
                // CheckedDisabledForeground, DisabledForeground, Foreground; the plain name always
                // comes last.
                string[] Chain(string name) => [.. Array.ConvertAll(prefixes, prefix => prefix + name), name];

                // The same state selector is built for each part, and each one ends on a template
                // part by type and name, so a template without that part gets no styling from it.
                theme.Add(StateStyle(StateSelector(enabledOnly, classes).OfType(typeof(ContentPresenter)).Name("PART_Content"),
                    new Setter(ContentPresenter.ForegroundProperty, FirstUsable(Chain("Foreground")))));
                theme.Add(StateStyle(StateSelector(enabledOnly, classes).OfType(typeof(Border)).Name("PART_NormalStateIcon"),
                    new Setter(Border.BackgroundProperty, FirstUsable(Chain("Background"))),
                    new Setter(Border.BorderBrushProperty, FirstUsable(Chain("BorderBrush")))));
                // Without an icon part, as for hover, pressed and plain disabled, no Fill style is
                // added for that state.
                if (iconPart != null)
                    theme.Add(StateStyle(StateSelector(enabledOnly, classes).OfType(typeof(Path)).Name(iconPart),
                        new Setter(Shape.FillProperty, FirstUsable(Chain("Fill")))));
            }
        }
    }
}
