/*
 * Each builder method here takes the service provider and returns one resource object: either a
 * brush or a control theme. Brush builders ask CreateResourceBrush for the brush under a colour
 * key, and a few then lower its opacity. Theme builders pass straight through to the internal
 * entry points of AvaloniaResources. The two ImageRadioButton routes both end in
 * ImageRadioButtonBuilder.BuildTheme. The small closure classes each keep the XAML namespace info
 * singleton, read once, and these static fields are the only state.
 */
using System;
using Avalonia.Controls;
using Avalonia.Media;

namespace CompiledAvaloniaXaml
{
    /// <summary>
    /// The members of the accent and control dictionaries that their compiled files call but do not hold: the brush
    /// builders of "Accents/Base.xaml" (the keys and colours of GurnetUiTheme.xaml), the namespace singletons, and the
    /// theme builders, which are those of the GurnetControls closure.
    /// </summary>
    public partial class BaseAccentResources
    {
        /// <summary>
        /// Lets the GurnetControls closure take the ImageRadioButton theme built here.
        /// </summary>
        internal static object BuildImageRadioButtonTheme(IServiceProvider provider) => ImageRadioButtonBuilder.BuildTheme(provider);

        /// <summary>
        /// Each of these classes holds XamlIlXmlNamespaceInfo.Singleton in a static readonly field,
        /// read once when the class is first used; CreateContext below passes one of them in the
        /// context's object array.
        /// </summary>
        private static class ServiceSingletons
        {
            public static readonly object Singleton = XamlIlXmlNamespaceInfo.Singleton;
        }

        private static class ColorsClosure
        {
            public static readonly object Singleton = XamlIlXmlNamespaceInfo.Singleton;
        }

        private static class ButtonClosure
        {
            public static readonly object Singleton = XamlIlXmlNamespaceInfo.Singleton;
        }

        private static class IconButtonClosure
        {
            public static readonly object Singleton = XamlIlXmlNamespaceInfo.Singleton;
        }

        private static class ImageButtonClosure
        {
            public static readonly object Singleton = XamlIlXmlNamespaceInfo.Singleton;
        }

        private static class CheckBoxClosure
        {
            public static readonly object Singleton = XamlIlXmlNamespaceInfo.Singleton;
        }

        private static class ImageRotateLoadingClosure
        {
            public static readonly object Singleton = XamlIlXmlNamespaceInfo.Singleton;
        }

        private static class PromptBoxClosure
        {
            public static readonly object Singleton = XamlIlXmlNamespaceInfo.Singleton;
        }

        private static class IconRadioButtonClosure
        {
            public static readonly object Singleton = XamlIlXmlNamespaceInfo.Singleton;
        }

        private static class ImageRadioButtonClosure
        {
            public static readonly object Singleton = XamlIlXmlNamespaceInfo.Singleton;
        }

        private static class RadioButtonClosure
        {
            public static readonly object Singleton = XamlIlXmlNamespaceInfo.Singleton;
        }

        private partial class XamlClosure_1
        {
            /// <summary>
            /// Each Build_n returns the brush that CreateResourceBrush gives for one colour key,
            /// e.g. Build_1 returns the brush for color-text-gray-primary.
            /// </summary>
            public static object Build_1(IServiceProvider serviceProvider) => CreateResourceBrush(serviceProvider, "color-text-gray-primary");
            public static object Build_2(IServiceProvider serviceProvider) => CreateResourceBrush(serviceProvider, "color-text-gray-secondary");
            public static object Build_3(IServiceProvider serviceProvider) => CreateResourceBrush(serviceProvider, "color-text-gray-tertiary");
            public static object Build_4(IServiceProvider serviceProvider) => CreateResourceBrush(serviceProvider, "color-text-gray-quaternary");
            public static object Build_5(IServiceProvider serviceProvider) => CreateResourceBrush(serviceProvider, "color-text-white");
            public static object Build_6(IServiceProvider serviceProvider) => CreateResourceBrush(serviceProvider, "color-text-brand");
            public static object Build_7(IServiceProvider serviceProvider) => CreateResourceBrush(serviceProvider, "color-text-link");
            public static object Build_8(IServiceProvider serviceProvider) => CreateResourceBrush(serviceProvider, "color-icon-gray-primary");
            public static object Build_9(IServiceProvider serviceProvider) => CreateResourceBrush(serviceProvider, "color-icon-gray-secondary");
            public static object Build_10(IServiceProvider serviceProvider) => CreateResourceBrush(serviceProvider, "color-icon-gray-tertiary");
            public static object Build_11(IServiceProvider serviceProvider) => CreateResourceBrush(serviceProvider, "color-icon-gray-quaternary");
            public static object Build_12(IServiceProvider serviceProvider) => CreateResourceBrush(serviceProvider, "color-icon-white");
            public static object Build_13(IServiceProvider serviceProvider) => CreateResourceBrush(serviceProvider, "color-icon-brand");
            public static object Build_14(IServiceProvider serviceProvider) => CreateResourceBrush(serviceProvider, "color-background-white");
            public static object Build_15(IServiceProvider serviceProvider) => CreateResourceBrush(serviceProvider, "color-background-gray-primary");
            public static object Build_16(IServiceProvider serviceProvider) => CreateResourceBrush(serviceProvider, "color-background-gray-secondary");
            public static object Build_17(IServiceProvider serviceProvider) => CreateResourceBrush(serviceProvider, "color-background-black-primary");
            public static object Build_18(IServiceProvider serviceProvider) => CreateResourceBrush(serviceProvider, "color-background-black-secondary");
            /// <summary>
            /// Build_19 is the Build_18 colour key at opacity 0.6, so it draws at 60 percent
            /// strength; Build_55 uses the same key at 0.9, and Build_52 uses color-fill-tertiary
            /// at 0.3.
            /// </summary>
            public static object Build_19(IServiceProvider serviceProvider) => Translucent(CreateResourceBrush(serviceProvider, "color-background-black-secondary"), 0.6);
            public static object Build_51(IServiceProvider serviceProvider) => CreateResourceBrush(serviceProvider, "color-fill-tertiary");
            public static object Build_52(IServiceProvider serviceProvider) => Translucent(CreateResourceBrush(serviceProvider, "color-fill-tertiary"), 0.3);
            public static object Build_53(IServiceProvider serviceProvider) => CreateResourceBrush(serviceProvider, "color-fill-quaternary");
            public static object Build_54(IServiceProvider serviceProvider) => CreateResourceBrush(serviceProvider, "color-mask-black");
            public static object Build_55(IServiceProvider serviceProvider) => Translucent(CreateResourceBrush(serviceProvider, "color-background-black-secondary"), 0.9);
            public static object Build_56(IServiceProvider serviceProvider) => CreateResourceBrush(serviceProvider, "color-mask-white");
            public static object Build_57(IServiceProvider serviceProvider) => CreateResourceBrush(serviceProvider, "color-toast-bg");
            public static object Build_58(IServiceProvider serviceProvider) => CreateResourceBrush(serviceProvider, "color-scrollbar-normal");
            public static object Build_59(IServiceProvider serviceProvider) => CreateResourceBrush(serviceProvider, "color-scrollbar-hover");
            public static object Build_60(IServiceProvider serviceProvider) => CreateResourceBrush(serviceProvider, "color-listhover-gray");

            /// <summary>
            /// Sets Opacity on the very brush it is given and returns that same instance, so the
            /// caller gets that brush with the changed opacity rather than a new brush.
            /// </summary>
            private static SolidColorBrush Translucent(SolidColorBrush brush, double opacity)
            {
                brush.Opacity = opacity;
                return brush;
            }
        }

        /// <summary>
        /// The theme builders below hold no logic of their own: each returns what the named
        /// AvaloniaResources entry point builds, and that entry point in turn calls a builder of
        /// its class's private closure.
        /// </summary>
        private static class ButtonBuilder
        {
            /// <summary>
            /// e.g. this returns AvaloniaResources.BuildButtonTheme, which returns Build_1 of the
            /// AvaloniaResources closure.
            /// </summary>
            public static object Build_1(IServiceProvider provider) => AvaloniaResources.BuildButtonTheme(provider);
        }

        private static class IconButtonBuilder
        {
            public static object Build_1(IServiceProvider provider) => AvaloniaResources.BuildIconButtonTheme(provider);
        }

        private static class ImageButtonBuilder
        {
            public static object Build_1(IServiceProvider provider) => AvaloniaResources.BuildImageButtonTheme(provider);
        }

        private static class ImageRotateLoadingBuilder
        {
            public static object Build_1(IServiceProvider provider) => AvaloniaResources.BuildImageRotateLoadingTheme(provider);
        }

        private static class PromptBoxBuilder
        {
            public static object Build_1(IServiceProvider provider) => AvaloniaResources.BuildPromptBoxTheme(provider);
        }

        private static class RadioButtonBuilder
        {
            public static object Build_1(IServiceProvider provider) => AvaloniaResources.BuildRadioButtonTheme(provider);
        }

        private static class IconRadioButtonBuilder
        {
            /// <summary>
            /// This XamlClosure_6 is the nested class of BaseAccentResources, not the one inside
            /// AvaloniaResources, and its BuildIconRadioButtonTheme is called here.
            /// </summary>
            public static object Build_1(IServiceProvider provider) => XamlClosure_6.BuildIconRadioButtonTheme(provider);
        }

        /// <summary>
        /// Build_1 and Build_2 return the bar and tick geometries from Build_25 and Build_26 of the
        /// AvaloniaResources closure. Build_3 returns the CheckBox theme, which looks its icons up
        /// as dynamic resources under the keys those geometries are documented with.
        /// </summary>
        private static class CheckBoxBuilder
        {
            public static object Build_1(IServiceProvider provider) => AvaloniaResources.BuildIndeterminateIcon(provider);

            public static object Build_2(IServiceProvider provider) => AvaloniaResources.BuildCheckedIcon(provider);

            public static object Build_3(IServiceProvider provider) => AvaloniaResources.BuildCheckBoxTheme(provider);
        }

        private partial class ImageRadioButtonBuilder
        {
            /// <summary>
            /// Builds the ResourceDictionary context for the ImageRadioButton resource file, with
            /// the ImageRadioButtonClosure singleton as its only extra object.
            /// </summary>
            private static XamlIlContext.Context<ResourceDictionary> CreateContext(IServiceProvider provider) =>
                new(provider, new object[] { ImageRadioButtonClosure.Singleton },
                    "avares://Sytazo.GurnetUi.Avalonia/Controls/RadioButton/ImageRadioButton.axaml");

            /// <summary>
            /// Shares BuildTheme with BaseAccentResources.BuildImageRadioButtonTheme, so the
            /// ImageRadioButton theme comes from the same method whichever dictionary reaches it.
            /// </summary>
            public static object Build_1(IServiceProvider provider) => BuildTheme(provider);

            /// <summary>
            /// The template comes from the AvaloniaResources closure, while the theme above is
            /// built on this side.
            /// </summary>
            public static object Build_2(IServiceProvider provider) => AvaloniaResources.BuildImageRadioButtonTemplate(provider);
        }

        private partial class XamlClosure_6
        {
            /// <summary>
            /// Reaches the AvaloniaResources closure method of the same name, Build_16, through the
            /// internal BuildIconRadioButtonTemplate; the two classes named XamlClosure_6 are
            /// different classes.
            /// </summary>
            public static object Build_16(IServiceProvider provider) => AvaloniaResources.BuildIconRadioButtonTemplate(provider);
        }
    }
}
