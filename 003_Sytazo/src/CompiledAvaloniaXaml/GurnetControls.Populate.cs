/*
 * Builds a Styles object for a set of controls. BuildGurnetControls creates a new Styles and
 * passes it to PopulateGurnetControls, which fills it in place. Population is driven by a context
 * object with a stack of parents. The Styles root is pushed first. A ResourceDictionary is then
 * pushed while fifteen deferred entries are added to it, each pairing a control type or a geometry
 * name with a factory bound to a XamlClosure_6 builder. Next the dictionary is popped and assigned
 * to the root's Resources, and the nested styles are appended. Finally the root is popped and its
 * name scope is attached and completed.
 */
namespace CompiledAvaloniaXaml
{
    public partial class
        AvaloniaResources
    {
        /// <summary>
        /// Populates an existing Styles instance: installs a resource dictionary of deferred
        /// control themes and check-mark geometries, then appends the styles built by BuildShadowContainerStyles. The
        /// caller owns x and must pass a fresh instance.
        /// </summary>
        static unsafe void PopulateGurnetControls(global::System.IServiceProvider e, Avalonia.Styling.Styles x)
        {
            // The URI is the resource base for relative asset references; GurnetControlsNamespaceInfo.Singleton is passed to
            // the context as its only extra object.
            var context = new XamlIlContext.Context<Avalonia.Styling.Styles>(
                e, new object[] { (object)(GurnetControlsNamespaceInfo.Singleton), }, @"avares://Sytazo.GurnetUi.Avalonia/Controls/GurnetControls.xaml");
            // Both RootObject and IntermediateRoot point at x, so anything that reads the root
            // from the context sees the instance being filled rather than a new object.
            context.RootObject = x;
            context.IntermediateRoot = x;
            // root, current, styles and resourceOwner all refer to the same x; the separate names
            // only mark the role each one plays below.
            Avalonia.Styling.Styles root = x;
            global::Avalonia.Styling.Styles current = root;
            // The root is pushed here and popped at the end, after the nested styles are added;
            // every push needs a matching pop.
            context.PushParent(current);
            var
                styles = (global::Avalonia.Styling.Styles)(current);
            global::Avalonia.Styling.Styles
                resourceOwner =
                    (global::Avalonia.Styling.Styles)current;
            // The dictionary is filled while it is detached and is attached to x only after its
            // last entry, replacing whatever Resources x held before.
            Avalonia.Controls.ResourceDictionary resources = new Avalonia.Controls.ResourceDictionary();
            global::Avalonia.Controls.ResourceDictionary dictionary = resources;
            // Makes the dictionary the current parent while the deferred entries are registered.
            context.PushParent(dictionary);
            global::Avalonia.Controls.ResourceDictionary target = dictionary;
            dictionary = (global::Avalonia.Controls.ResourceDictionary)target;
            // Reserves space for the fifteen AddDeferred calls that follow. On a new dictionary
            // with Count 0 the capacity becomes 15, so adding or removing an entry below should
            // keep this number in step.
            if (dictionary is global::Avalonia.Controls.ResourceDictionary __resourceDictionary)
                __resourceDictionary.EnsureCapacity(__resourceDictionary.Count + 15);
            // Each entry stores a factory instead of a built object: the function pointer names a
            // static builder, and the shared context is captured so the builder gets the same URI
            // and parent chain when it runs later. The function pointers are why the method is
            // unsafe.
            target.AddDeferred(typeof(Sytazo.GurnetUi.Controls.Button),
                Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>(
                    (nint)(delegate*<global::System.IServiceProvider, object>)&XamlClosure_6.Build_1, context));
            target.AddDeferred(typeof(Sytazo.GurnetUi.Controls.IconButton),
                Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>(
                    (nint)(delegate*<global::System.IServiceProvider, object>)&XamlClosure_6.Build_3, context));
            target.AddDeferred(typeof(Sytazo.GurnetUi.Controls.ImageButton),
                Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>(
                    (nint)(delegate*<global::System.IServiceProvider, object>)&XamlClosure_6.Build_5, context));
            target.AddDeferred(typeof(Sytazo.GurnetUi.Controls.ToggleButton),
                Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>(
                    (nint)(delegate*<global::System.IServiceProvider, object>)&XamlClosure_6.Build_7, context));
            target.AddDeferred(typeof(Sytazo.GurnetUi.Controls.IconToggleButton),
                Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>(
                    (nint)(delegate*<global::System.IServiceProvider, object>)&XamlClosure_6.Build_9, context));
            target.AddDeferred(typeof(Sytazo.GurnetUi.Controls.ImageToggleButton),
                Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>(
                    (nint)(delegate*<global::System.IServiceProvider, object>)&XamlClosure_6.Build_11, context));
            target.AddDeferred(typeof(Sytazo.GurnetUi.Controls.RadioButton),
                Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>(
                    (nint)(delegate*<global::System.IServiceProvider, object>)&XamlClosure_6.Build_13, context));
            target.AddDeferred(typeof(Sytazo.GurnetUi.Controls.IconRadioButton),
                Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>(
                    (nint)(delegate*<global::System.IServiceProvider, object>)&XamlClosure_6.Build_15, context));
            target.AddDeferred(typeof(Sytazo.GurnetUi.Controls.ImageRadioButton),
                Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>(
                    (nint)(delegate*<global::System.IServiceProvider, object>)&XamlClosure_6.Build_17, context));
            target.AddDeferred(typeof(Sytazo.GurnetUi.Controls.PromptBox),
                Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>(
                    (nint)(delegate*<global::System.IServiceProvider, object>)&XamlClosure_6.Build_19, context));
            // ShadowContainer gets both a deferred entry here and the separate styles appended by
            // BuildShadowContainerStyles below.
            target.AddDeferred(typeof(Sytazo.GurnetUi.Controls.ShadowContainer),
                Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>(
                    (nint)(delegate*<global::System.IServiceProvider, object>)&XamlClosure_6.Build_21, context));
            target.AddDeferred(typeof(Sytazo.GurnetUi.Controls.ImageRotateLoading),
                Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>(
                    (nint)(delegate*<global::System.IServiceProvider, object>)&XamlClosure_6.Build_23, context));
            // The two geometry entries use string keys instead of types, so they are found by
            // name.
            target.AddDeferred("Geometry.IndeterminateIcon",
                Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>(
                    (nint)(delegate*<global::System.IServiceProvider, object>)&XamlClosure_6.Build_25, context));
            target.AddDeferred("Geometry.CheckedIcon",
                Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>(
                    (nint)(delegate*<global::System.IServiceProvider, object>)&XamlClosure_6.Build_26, context));
            // CheckBox is the fifteenth and last entry, which matches the capacity reserved above.
            target.AddDeferred(typeof(Sytazo.GurnetUi.Controls.CheckBox),
                Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>(
                    (nint)(delegate*<global::System.IServiceProvider, object>)&XamlClosure_6.Build_27, context));
            // Pops the dictionary so that BuildShadowContainerStyles sees the Styles root, not the dictionary, as its
            // parent.
            context.PopParent();
            // The assignment happens only after the dictionary has been popped, so the stack again
            // has the Styles root on top.
            resourceOwner.Resources = resources;
            // The service provider is created from the context at this moment, so
            // BuildShadowContainerStyles sees the stack as it is now, with the Styles root as its
            // parent.
            styles.Add(
                BuildShadowContainerStyles(Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.CreateRootServiceProviderV3(context)));
            // Matches the push of the root, leaving the parent stack empty.
            context.PopParent();
            // The name scope is attached only when the root is a StyledElement; for any other root
            // it is still completed on the next line.
            if (context.RootObject is Avalonia.StyledElement __styledElement)
                Avalonia.Controls.NameScope.SetNameScope(__styledElement, context.AvaloniaNameScope);
            // Completing the scope marks it as finished, so no further names are expected to be
            // registered.
            context.AvaloniaNameScope.Complete();
        }

        /// <summary>
        /// Every call makes a new Styles, so each caller gets its own instance and its own resource
        /// dictionary. This meets the requirement that PopulateGurnetControls receive a fresh
        /// object.
        /// </summary>
        internal static Avalonia.Styling.Styles BuildGurnetControls(global::System.IServiceProvider e)
        {
            var styles = new Avalonia.Styling.Styles();
            PopulateGurnetControls(e, styles);
            return styles;
        }
    }
}
