/*
 * Builds the accent brushes for BaseAccentResources by turning named color resources into
 * SolidColorBrush objects. Each public factory passes one color key and the service provider to
 * CreateResourceBrush. That helper runs a static resource lookup. It then either copies the
 * resulting Color into a new brush or binds the brush's Color property when the lookup returns a
 * binding. Two factories reuse the primary and secondary fill keys and lower the opacity, which
 * gives translucent variants without extra color keys.
 */
using System;
using Avalonia;
using Avalonia.Data;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;

namespace CompiledAvaloniaXaml
{
    public partial class BaseAccentResources
    {
        private partial class XamlClosure_1
        {
            /// <summary>
            /// The factories in this family differ only in the key they pass. The service provider
            /// goes through unchanged, so the brush reflects whatever that key resolves to in the
            /// caller's lookup context.
            /// </summary>
            public static object CreateBrandNormalBrush(IServiceProvider serviceProvider)
            {
                return CreateResourceBrush(serviceProvider, "color-brand-normal");
            }

            public static object CreateBrandHoverBrush(IServiceProvider serviceProvider)
            {
                return CreateResourceBrush(serviceProvider, "color-brand-hover");
            }

            public static object CreateBrandPressedBrush(IServiceProvider serviceProvider)
            {
                return CreateResourceBrush(serviceProvider, "color-brand-pressed");
            }

            public static object CreateBrandDisabledBrush(IServiceProvider serviceProvider)
            {
                return CreateResourceBrush(serviceProvider, "color-brand-disabled");
            }

            public static object CreateBrandBackgroundBrush(IServiceProvider serviceProvider)
            {
                return CreateResourceBrush(serviceProvider, "color-brand-bg");
            }

            public static object CreateErrorNormalBrush(IServiceProvider serviceProvider)
            {
                return CreateResourceBrush(serviceProvider, "color-error-normal");
            }

            public static object CreateErrorHoverBrush(IServiceProvider serviceProvider)
            {
                return CreateResourceBrush(serviceProvider, "color-error-hover");
            }

            public static object CreateErrorPressedBrush(IServiceProvider serviceProvider)
            {
                return CreateResourceBrush(serviceProvider, "color-error-pressed");
            }

            public static object CreateErrorDisabledBrush(IServiceProvider serviceProvider)
            {
                return CreateResourceBrush(serviceProvider, "color-error-disabled");
            }

            public static object CreateErrorBackgroundBrush(IServiceProvider serviceProvider)
            {
                return CreateResourceBrush(serviceProvider, "color-error-bg");
            }

            public static object CreateWarningNormalBrush(IServiceProvider serviceProvider)
            {
                return CreateResourceBrush(serviceProvider, "color-warning-normal");
            }

            public static object CreateWarningHoverBrush(IServiceProvider serviceProvider)
            {
                return CreateResourceBrush(serviceProvider, "color-warning-hover");
            }

            public static object CreateWarningPressedBrush(IServiceProvider serviceProvider)
            {
                return CreateResourceBrush(serviceProvider, "color-warning-pressed");
            }

            public static object CreateWarningDisabledBrush(IServiceProvider serviceProvider)
            {
                return CreateResourceBrush(serviceProvider, "color-warning-disabled");
            }

            public static object CreateWarningBackgroundBrush(IServiceProvider serviceProvider)
            {
                return CreateResourceBrush(serviceProvider, "color-warning-bg");
            }

            public static object CreateSuccessNormalBrush(IServiceProvider serviceProvider)
            {
                return CreateResourceBrush(serviceProvider, "color-success-normal");
            }

            public static object CreateSuccessHoverBrush(IServiceProvider serviceProvider)
            {
                return CreateResourceBrush(serviceProvider, "color-success-hover");
            }

            public static object CreateSuccessPressedBrush(IServiceProvider serviceProvider)
            {
                return CreateResourceBrush(serviceProvider, "color-success-pressed");
            }

            public static object CreateSuccessDisabledBrush(IServiceProvider serviceProvider)
            {
                return CreateResourceBrush(serviceProvider, "color-success-disabled");
            }

            public static object CreateSuccessBackgroundBrush(IServiceProvider serviceProvider)
            {
                return CreateResourceBrush(serviceProvider, "color-success-bg");
            }

            public static object CreateStarBrush(IServiceProvider serviceProvider)
            {
                return CreateResourceBrush(serviceProvider, "color-star");
            }

            public static object CreateBorderPrimaryBrush(IServiceProvider serviceProvider)
            {
                return CreateResourceBrush(serviceProvider, "color-border-primary");
            }

            public static object CreateBorderSecondaryBrush(IServiceProvider serviceProvider)
            {
                return CreateResourceBrush(serviceProvider, "color-border-secondary");
            }

            public static object CreateBorderTertiaryBrush(IServiceProvider serviceProvider)
            {
                return CreateResourceBrush(serviceProvider, "color-border-tertiary");
            }

            public static object CreateBorderQuaternaryBrush(IServiceProvider serviceProvider)
            {
                return CreateResourceBrush(serviceProvider, "color-border-quaternary");
            }

            public static object CreateBorderWhiteBrush(IServiceProvider serviceProvider)
            {
                return CreateResourceBrush(serviceProvider, "color-border-white");
            }

            public static object CreateFillWhiteBrush(IServiceProvider serviceProvider)
            {
                return CreateResourceBrush(serviceProvider, "color-fill-white");
            }

            public static object CreateFillPrimaryBrush(IServiceProvider serviceProvider)
            {
                return CreateResourceBrush(serviceProvider, "color-fill-primary");
            }

            /// <summary>
            /// Uses the same key as CreateFillPrimaryBrush, so the color follows that resource and
            /// only the brush opacity differs.
            /// </summary>
            public static object CreateFillPrimaryTranslucentBrush(IServiceProvider serviceProvider)
            {
                var brush = CreateResourceBrush(serviceProvider, "color-fill-primary");
                // Opacity scales how strongly the brush paints without changing its Color. A fully
                // opaque color with alpha 255 is drawn at about 204 of 255 here. This does not
                // touch any other brush, because CreateResourceBrush returns a new instance on
                // each call.
                brush.Opacity = 0.8;
                return brush;
            }

            public static object CreateFillSecondaryBrush(IServiceProvider serviceProvider)
            {
                return CreateResourceBrush(serviceProvider, "color-fill-secondary");
            }

            public static object CreateFillSecondaryTranslucentBrush(IServiceProvider serviceProvider)
            {
                var brush = CreateResourceBrush(serviceProvider, "color-fill-secondary");
                // At 0.5 an opaque color is drawn at about half strength, roughly 128 of 255,
                // which is more transparent than the 0.8 primary variant.
                brush.Opacity = 0.5;
                return brush;
            }

            /// <summary>
            /// Returns the concrete SolidColorBrush rather than object, so the translucent
            /// factories can set Opacity before handing the brush out.
            /// </summary>
            private static SolidColorBrush CreateResourceBrush(IServiceProvider serviceProvider, string colorKey)
            {
                // A fresh brush per call means no two resources share an instance, and per-brush
                // changes such as opacity stay local.
                var brush = new SolidColorBrush();
                // The key is resolved at call time through the supplied service provider, the same
                // way a StaticResource markup reference would be resolved.
                object value = new StaticResourceExtension(colorKey).ProvideValue(serviceProvider);
                // Only two result types are handled. Any other value falls through, and the brush
                // keeps its default color.
                switch (value)
                {
                    case Color color:
                        brush.Color = color;
                        break;
                    // When the lookup yields a binding instead of a finished Color, the Color
                    // property is bound to it. The brush then gets its color from the binding
                    // rather than from a one-time copy.
                    case IBinding binding:
                        brush.Bind(SolidColorBrush.ColorProperty, binding);
                        break;
                }
                // The brush is returned in every case, including the unmatched one, so this helper
                // never hands back null.
                return brush;
            }
        }
    }
}
