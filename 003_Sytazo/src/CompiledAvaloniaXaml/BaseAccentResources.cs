/*
 * Fills a caller-supplied Avalonia ResourceDictionary with one accent theme's keyed resources. It
 * adds 60 entries whose values come from factories that run later, then 137 fixed Color values. A
 * single XamlIlContext is created first and shared by every factory, so each deferred value is
 * built against the same service provider, root object and base resource URI whenever its key is
 * first looked up. The order of steps matters: the context is configured and pushed as the current
 * parent before any entry is added, and it is popped and its name scope completed only after the
 * last entry. The method only adds keys; it never removes or reassigns existing ones.
 */
using System;
using Avalonia.Controls;
using Avalonia.Markup.Xaml.XamlIl.Runtime;

namespace CompiledAvaloniaXaml
{
    public partial class BaseAccentResources
    {
        /// <summary>
        /// Adds every accent key into resources in one pass and returns nothing, so callers see the
        /// result only through the dictionary they passed in. The method is unsafe because it takes
        /// the addresses of static builder methods as function pointers instead of creating
        /// delegates. resources must be non-null and must not already hold any of these keys. Under
        /// the IDictionary contract, Add rejects a key that is already present, so population would
        /// stop partway.
        /// </summary>
        public static unsafe void PopulateAccents(IServiceProvider services, ResourceDictionary resources)
        {
            // The context bundles the caller's services with an array of extra static service
            // objects and the avares resource URI of the theme markup, which serves as the base
            // for resolving relative references. It is generic over ResourceDictionary, so its
            // root-object slot is typed to match the dictionary being filled.
            var sp = new XamlIlContext.Context<ResourceDictionary>(services, new object[] { ServiceSingletons.Singleton }, "avares://Sytazo.GurnetUi.Avalonia/Accents/Base.xaml");
            // Pointing both RootObject and IntermediateRoot at the caller's dictionary means
            // anything that asks this context for its root gets that existing instance rather than
            // a new one. That includes the deferred factories, which run later with sp.
            sp .RootObject = resources;
            sp .IntermediateRoot = resources;
            // typed, parent and target all hold the same reference as resources; the separate
            // names only mark the role the object plays in each step below.
            var typed = resources;
            var parent = typed;
            // Pushing the dictionary onto the context's parent stack makes it the current parent
            // while entries are added. The matching PopParent near the end restores the stack, so
            // the two calls must stay paired around all of the adds.
            sp .PushParent(parent);
            var target = parent;
            // target is already typed as ResourceDictionary, so this cast yields null only when
            // resources itself is null.
            var resourceDictionary = target as ResourceDictionary;
            // Reserving room up front avoids repeated growth of the underlying storage during the
            // adds. The 197 is the exact number of entries this method adds: 60 AddDeferred calls
            // plus 137 Add calls. For example, a dictionary that already holds 5 entries is sized
            // for 202.
            if (resourceDictionary != null)
                resourceDictionary.EnsureCapacity(resourceDictionary.Count + 197);
            // AddDeferred stores a factory under the key instead of a value, so none of these 60
            // values is built while PopulateAccents runs. The static method is called with sp as
            // its service provider only when the key is first resolved. The
            // delegate*<IServiceProvider, object> cast requires each referenced method to take
            // exactly one IServiceProvider and return object. DeferredTransformationFactoryV3 then
            // turns the raw pointer plus the shared context into the factory the dictionary
            // stores.
            target.AddDeferred((object)"brush-text-gray-primary", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.Build_1, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-text-gray-secondary", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.Build_2, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-text-gray-tertiary", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.Build_3, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-text-gray-quaternary", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.Build_4, (IServiceProvider)sp));
            // Keys are plain strings matched exactly on lookup, so brush-text-white here and
            // color-text-white further down are unrelated entries as far as the dictionary is
            // concerned.
            target.AddDeferred((object)"brush-text-white", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.Build_5, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-text-brand", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.Build_6, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-text-link", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.Build_7, (IServiceProvider)sp));
            // The icon brush keys mirror the text brush keys one for one, except for link, which
            // has no icon counterpart.
            target.AddDeferred((object)"brush-icon-gray-primary", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.Build_8, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-icon-gray-secondary", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.Build_9, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-icon-gray-tertiary", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.Build_10, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-icon-gray-quaternary", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.Build_11, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-icon-white", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.Build_12, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-icon-brand", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.Build_13, (IServiceProvider)sp));
            // Background brush keys include a black-secondary-60 variant that has no same-named
            // entry among the fixed colors below. Its contents are decided entirely by its
            // builder.
            target.AddDeferred((object)"brush-background-white", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.Build_14, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-background-gray-primary", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.Build_15, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-background-gray-secondary", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.Build_16, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-background-black-primary", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.Build_17, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-background-black-secondary", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.Build_18, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-background-black-secondary-60", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.Build_19, (IServiceProvider)sp));
            // From here, builders with descriptive names take the place of the numbered Build_
            // methods, using the same pointer signature and the same shared context. Lookups match
            // on the key string, not on the method name.
            target.AddDeferred((object)"brush-brand-normal", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.CreateBrandNormalBrush, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-brand-hover", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.CreateBrandHoverBrush, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-brand-pressed", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.CreateBrandPressedBrush, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-brand-disabled", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.CreateBrandDisabledBrush, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-brand-bg", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.CreateBrandBackgroundBrush, (IServiceProvider)sp));
            // Each status family (error, warning, success) gets the same five keys as brand:
            // normal, hover, pressed, disabled and bg. Each key is bound to its own builder.
            target.AddDeferred((object)"brush-error-normal", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.CreateErrorNormalBrush, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-error-hover", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.CreateErrorHoverBrush, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-error-pressed", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.CreateErrorPressedBrush, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-error-disabled", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.CreateErrorDisabledBrush, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-error-bg", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.CreateErrorBackgroundBrush, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-warning-normal", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.CreateWarningNormalBrush, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-warning-hover", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.CreateWarningHoverBrush, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-warning-pressed", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.CreateWarningPressedBrush, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-warning-disabled", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.CreateWarningDisabledBrush, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-warning-bg", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.CreateWarningBackgroundBrush, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-success-normal", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.CreateSuccessNormalBrush, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-success-hover", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.CreateSuccessHoverBrush, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-success-pressed", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.CreateSuccessPressedBrush, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-success-disabled", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.CreateSuccessDisabledBrush, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-success-bg", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.CreateSuccessBackgroundBrush, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-star", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.CreateStarBrush, (IServiceProvider)sp));
            // All 60 factories capture the same sp object. Anything set on that context before a
            // factory first runs therefore applies to every one of them.
            target.AddDeferred((object)"brush-border-primary", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.CreateBorderPrimaryBrush, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-border-secondary", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.CreateBorderSecondaryBrush, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-border-tertiary", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.CreateBorderTertiaryBrush, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-border-quaternary", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.CreateBorderQuaternaryBrush, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-border-white", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.CreateBorderWhiteBrush, (IServiceProvider)sp));
            // The fill keys include -80, -50 and -30 variants that, like the background -60 key,
            // have no same-named fixed color below.
            target.AddDeferred((object)"brush-fill-white", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.CreateFillWhiteBrush, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-fill-primary", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.CreateFillPrimaryBrush, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-fill-primary-80", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.CreateFillPrimaryTranslucentBrush, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-fill-secondary", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.CreateFillSecondaryBrush, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-fill-secondary-50", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.CreateFillSecondaryTranslucentBrush, (IServiceProvider)sp));
            // Numbered Build_ builders resume here for the remaining fill, mask, tooltip, toast,
            // scrollbar and list-hover keys. The order of AddDeferred calls does not change
            // lookups, since each value is reached only through its own key.
            target.AddDeferred((object)"brush-fill-tertiary", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.Build_51, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-fill-tertiary-30", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.Build_52, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-fill-quaternary", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.Build_53, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-mask-black", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.Build_54, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-tooltip-black", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.Build_55, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-mask-white", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.Build_56, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-toast-bg", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.Build_57, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-scrollbar-normal", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.Build_58, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-scrollbar-hover", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.Build_59, (IServiceProvider)sp));
            target.AddDeferred((object)"brush-listhover-gray", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((IntPtr)(delegate*<IServiceProvider, object>)&XamlClosure_1.Build_60, (IServiceProvider)sp));
            // The fixed colors are added eagerly as Avalonia.Media.Color values built with the
            // (alpha, red, green, blue) constructor. byte.MaxValue as the first argument makes
            // every color fully opaque until the translucent group at the end. These values exist
            // as soon as each Add runs, so a deferred factory that looks one of them up when it is
            // first resolved will find it.
            target.Add((object)"color-black", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)0, (byte)0, (byte)0));
            target.Add((object)"color-white", (object)new global::Avalonia.Media.Color(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue));
            // Each hue has a ten-step ramp keyed -1 to -10 that runs from light to dark. In this
            // brand ramp, for example, the green channel falls from 255 at step 1 to 77 at step
            // 10.
            target.Add((object)"color-brand-1", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)232, (byte)255, (byte)243));
            target.Add((object)"color-brand-2", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)178, (byte)245, (byte)212));
            target.Add((object)"color-brand-3", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)128, (byte)234, (byte)186));
            target.Add((object)"color-brand-4", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)82, (byte)224, (byte)164));
            target.Add((object)"color-brand-5", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)40, (byte)213, (byte)146));
            target.Add((object)"color-brand-6", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)0, (byte)200, (byte)129));
            target.Add((object)"color-brand-7", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)0, (byte)170, (byte)116));
            target.Add((object)"color-brand-8", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)0, (byte)140, (byte)100));
            target.Add((object)"color-brand-9", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)0, (byte)108, (byte)81));
            target.Add((object)"color-brand-10", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)0, (byte)77, (byte)60));
            // The warning ramp uses the same ten-step keying. Its step 6 (251,102,33) is repeated
            // later as color-warning-normal by value, so editing a step here does not change the
            // semantic key that copies it.
            target.Add((object)"color-warning-1", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)255, (byte)243, (byte)232));
            target.Add((object)"color-warning-2", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)254, (byte)220, (byte)191));
            target.Add((object)"color-warning-3", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)252, (byte)194, (byte)152));
            target.Add((object)"color-warning-4", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)254, (byte)165, (byte)113));
            target.Add((object)"color-warning-5", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)252, (byte)135, (byte)72));
            target.Add((object)"color-warning-6", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)251, (byte)102, (byte)33));
            target.Add((object)"color-warning-7", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)204, (byte)72, (byte)18));
            target.Add((object)"color-warning-8", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)165, (byte)49, (byte)9));
            target.Add((object)"color-warning-9", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)120, (byte)31, (byte)3));
            target.Add((object)"color-warning-10", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)77, (byte)14, (byte)0));
            // In the error ramp, the red channel stays at 255 through step 6 and drops from step 7
            // (199) onward.
            target.Add((object)"color-error-1", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)255, (byte)237, (byte)232));
            target.Add((object)"color-error-2", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)255, (byte)212, (byte)201));
            target.Add((object)"color-error-3", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)255, (byte)184, (byte)170));
            target.Add((object)"color-error-4", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)255, (byte)154, (byte)138));
            target.Add((object)"color-error-5", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)255, (byte)121, (byte)107));
            target.Add((object)"color-error-6", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)255, (byte)88, (byte)76));
            target.Add((object)"color-error-7", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)199, (byte)49, (byte)45));
            target.Add((object)"color-error-8", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)166, (byte)25, (byte)25));
            target.Add((object)"color-error-9", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)121, (byte)9, (byte)13));
            target.Add((object)"color-error-10", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)77, (byte)0, (byte)5));
            // The success ramp repeats the brand ramp's values step for step; step 6, for example,
            // is (0,200,129) in both. They are separate literal values, so editing one ramp leaves
            // the other unchanged.
            target.Add((object)"color-success-1", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)232, (byte)255, (byte)243));
            target.Add((object)"color-success-2", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)178, (byte)245, (byte)212));
            target.Add((object)"color-success-3", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)128, (byte)234, (byte)186));
            target.Add((object)"color-success-4", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)82, (byte)224, (byte)164));
            target.Add((object)"color-success-5", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)40, (byte)213, (byte)146));
            target.Add((object)"color-success-6", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)0, (byte)200, (byte)129));
            target.Add((object)"color-success-7", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)0, (byte)170, (byte)116));
            target.Add((object)"color-success-8", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)0, (byte)140, (byte)100));
            target.Add((object)"color-success-9", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)0, (byte)108, (byte)81));
            target.Add((object)"color-success-10", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)0, (byte)77, (byte)60));
            // Yellow ramp step 6 (255,174,23) is the value copied into color-star further down.
            target.Add((object)"color-yellow-1", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)255, (byte)251, (byte)232));
            target.Add((object)"color-yellow-2", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)255, (byte)240, (byte)190));
            target.Add((object)"color-yellow-3", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)255, (byte)228, (byte)148));
            target.Add((object)"color-yellow-4", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)255, (byte)213, (byte)106));
            target.Add((object)"color-yellow-5", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)255, (byte)195, (byte)65));
            target.Add((object)"color-yellow-6", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)255, (byte)174, (byte)23));
            target.Add((object)"color-yellow-7", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)206, (byte)132, (byte)16));
            target.Add((object)"color-yellow-8", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)166, (byte)100, (byte)6));
            target.Add((object)"color-yellow-9", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)121, (byte)68, (byte)2));
            target.Add((object)"color-yellow-10", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)77, (byte)40, (byte)0));
            // Blue ramp step 6 (51,122,255) is the value copied into color-text-link further down.
            target.Add((object)"color-blue-1", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)238, (byte)242, (byte)252));
            target.Add((object)"color-blue-2", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)196, (byte)224, (byte)255));
            target.Add((object)"color-blue-3", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)160, (byte)203, (byte)255));
            target.Add((object)"color-blue-4", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)123, (byte)178, (byte)255));
            target.Add((object)"color-blue-5", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)86, (byte)152, (byte)255));
            target.Add((object)"color-blue-6", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)51, (byte)122, (byte)255));
            target.Add((object)"color-blue-7", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)32, (byte)88, (byte)209));
            target.Add((object)"color-blue-8", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)16, (byte)59, (byte)166));
            target.Add((object)"color-blue-9", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)6, (byte)35, (byte)121));
            target.Add((object)"color-blue-10", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)0, (byte)18, (byte)77));
            // No semantic key below copies any purple ramp value; these ten entries are only
            // reachable under their own keys.
            target.Add((object)"color-purple-1", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)232, (byte)238, (byte)254));
            target.Add((object)"color-purple-2", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)205, (byte)217, (byte)255));
            target.Add((object)"color-purple-3", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)178, (byte)193, (byte)254));
            target.Add((object)"color-purple-4", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)151, (byte)168, (byte)254));
            target.Add((object)"color-purple-5", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)125, (byte)142, (byte)254));
            target.Add((object)"color-purple-6", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)98, (byte)114, (byte)253));
            target.Add((object)"color-purple-7", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)61, (byte)71, (byte)208));
            target.Add((object)"color-purple-8", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)32, (byte)36, (byte)164));
            target.Add((object)"color-purple-9", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)12, (byte)12, (byte)121));
            target.Add((object)"color-purple-10", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)2, (byte)0, (byte)77));
            // The gray ramp runs from (244,246,249) at step 1 to (25,29,38) at step 10. The text,
            // icon, background, border and fill keys below all copy their values from these ten
            // steps.
            target.Add((object)"color-gray-1", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)244, (byte)246, (byte)249));
            target.Add((object)"color-gray-2", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)236, (byte)238, (byte)243));
            target.Add((object)"color-gray-3", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)219, (byte)222, (byte)228));
            target.Add((object)"color-gray-4", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)206, (byte)210, (byte)217));
            target.Add((object)"color-gray-5", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)190, (byte)194, (byte)204));
            target.Add((object)"color-gray-6", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)161, (byte)167, (byte)178));
            target.Add((object)"color-gray-7", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)130, (byte)138, (byte)153));
            target.Add((object)"color-gray-8", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)98, (byte)103, (byte)115));
            target.Add((object)"color-gray-9", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)48, (byte)53, (byte)64));
            target.Add((object)"color-gray-10", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)25, (byte)29, (byte)38));
            // Text colors copy gray ramp steps by value: primary is gray-10, secondary gray-8,
            // tertiary gray-6 and quaternary gray-4. Brand text copies brand-6 and link copies
            // blue-6. Because the numbers are literals rather than lookups of the ramp keys,
            // changing a ramp step leaves these untouched.
            target.Add((object)"color-text-gray-primary", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)25, (byte)29, (byte)38));
            target.Add((object)"color-text-gray-secondary", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)98, (byte)103, (byte)115));
            target.Add((object)"color-text-gray-tertiary", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)161, (byte)167, (byte)178));
            target.Add((object)"color-text-gray-quaternary", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)206, (byte)210, (byte)217));
            target.Add((object)"color-text-white", (object)new global::Avalonia.Media.Color(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue));
            target.Add((object)"color-text-brand", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)0, (byte)200, (byte)129));
            target.Add((object)"color-text-link", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)51, (byte)122, (byte)255));
            // Icon colors repeat the text colors one for one; icon primary and text primary, for
            // example, are both (25,29,38).
            target.Add((object)"color-icon-gray-primary", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)25, (byte)29, (byte)38));
            target.Add((object)"color-icon-gray-secondary", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)98, (byte)103, (byte)115));
            target.Add((object)"color-icon-gray-tertiary", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)161, (byte)167, (byte)178));
            target.Add((object)"color-icon-gray-quaternary", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)206, (byte)210, (byte)217));
            target.Add((object)"color-icon-white", (object)new global::Avalonia.Media.Color(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue));
            target.Add((object)"color-icon-brand", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)0, (byte)200, (byte)129));
            // Background colors: white has all four channels at 255, gray primary equals gray-1,
            // gray secondary equals gray-2, black primary equals gray-8 and black secondary equals
            // gray-10.
            target.Add((object)"color-background-white", (object)new global::Avalonia.Media.Color(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue));
            target.Add((object)"color-background-gray-primary", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)244, (byte)246, (byte)249));
            target.Add((object)"color-background-gray-secondary", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)236, (byte)238, (byte)243));
            target.Add((object)"color-background-black-primary", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)98, (byte)103, (byte)115));
            target.Add((object)"color-background-black-secondary", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)25, (byte)29, (byte)38));
            // Brand interaction states map onto brand ramp steps: normal is step 6, hover is the
            // lighter step 5, pressed is the darker step 7, disabled is step 2 and bg is step 1.
            // The error, warning and success groups below follow the same step mapping.
            target.Add((object)"color-brand-normal", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)0, (byte)200, (byte)129));
            target.Add((object)"color-brand-hover", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)40, (byte)213, (byte)146));
            target.Add((object)"color-brand-pressed", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)0, (byte)170, (byte)116));
            target.Add((object)"color-brand-disabled", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)178, (byte)245, (byte)212));
            target.Add((object)"color-brand-bg", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)232, (byte)255, (byte)243));
            // Error states follow that mapping; normal (255,88,76), for example, is error-6 and
            // pressed (199,49,45) is error-7.
            target.Add((object)"color-error-normal", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)255, (byte)88, (byte)76));
            target.Add((object)"color-error-hover", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)255, (byte)121, (byte)107));
            target.Add((object)"color-error-pressed", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)199, (byte)49, (byte)45));
            target.Add((object)"color-error-disabled", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)255, (byte)212, (byte)201));
            target.Add((object)"color-error-bg", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)255, (byte)237, (byte)232));
            // Warning states follow the same mapping; hover (252,135,72), for example, is
            // warning-5 and disabled (254,220,191) is warning-2.
            target.Add((object)"color-warning-normal", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)251, (byte)102, (byte)33));
            target.Add((object)"color-warning-hover", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)252, (byte)135, (byte)72));
            target.Add((object)"color-warning-pressed", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)204, (byte)72, (byte)18));
            target.Add((object)"color-warning-disabled", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)254, (byte)220, (byte)191));
            target.Add((object)"color-warning-bg", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)255, (byte)243, (byte)232));
            // Because the success ramp equals the brand ramp, each of these five success colors is
            // identical to the matching brand state above.
            target.Add((object)"color-success-normal", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)0, (byte)200, (byte)129));
            target.Add((object)"color-success-hover", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)40, (byte)213, (byte)146));
            target.Add((object)"color-success-pressed", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)0, (byte)170, (byte)116));
            target.Add((object)"color-success-disabled", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)178, (byte)245, (byte)212));
            target.Add((object)"color-success-bg", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)232, (byte)255, (byte)243));
            // color-star copies yellow-6 (255,174,23) by value.
            target.Add((object)"color-star", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)255, (byte)174, (byte)23));
            // Border colors copy gray steps: primary is gray-1, secondary gray-2, tertiary gray-3
            // and quaternary gray-4. Border white has every channel at 255.
            target.Add((object)"color-border-white", (object)new global::Avalonia.Media.Color(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue));
            target.Add((object)"color-border-primary", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)244, (byte)246, (byte)249));
            target.Add((object)"color-border-secondary", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)236, (byte)238, (byte)243));
            target.Add((object)"color-border-tertiary", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)219, (byte)222, (byte)228));
            target.Add((object)"color-border-quaternary", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)206, (byte)210, (byte)217));
            // Fill colors use the same gray steps as the borders, from primary at gray-1 through
            // quaternary at gray-4.
            target.Add((object)"color-fill-white", (object)new global::Avalonia.Media.Color(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue));
            target.Add((object)"color-fill-primary", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)244, (byte)246, (byte)249));
            target.Add((object)"color-fill-secondary", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)236, (byte)238, (byte)243));
            target.Add((object)"color-fill-tertiary", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)219, (byte)222, (byte)228));
            target.Add((object)"color-fill-quaternary", (object)new global::Avalonia.Media.Color(byte.MaxValue, (byte)206, (byte)210, (byte)217));
            // The remaining colors lower the alpha byte, and opacity is alpha/255. At 153 that
            // gives 153/255 = 0.6, so the black mask is 60% opaque over the gray-10 RGB (25,29,38)
            // and the white mask is 60% opaque over white.
            target.Add((object)"color-mask-black", (object)new global::Avalonia.Media.Color((byte)153, (byte)25, (byte)29, (byte)38));
            target.Add((object)"color-mask-white", (object)new global::Avalonia.Media.Color((byte)153, byte.MaxValue, byte.MaxValue, byte.MaxValue));
            // The toast background keeps the gray-10 RGB at alpha 230, about 90% opaque (230/255 ≈
            // 0.90).
            target.Add((object)"color-toast-bg", (object)new global::Avalonia.Media.Color((byte)230, (byte)25, (byte)29, (byte)38));
            // The two scrollbar colors share the gray-10 RGB and differ only in alpha: 26 (about
            // 10%) for normal and 77 (about 30%) for hover. Hover therefore darkens without
            // changing hue.
            target.Add((object)"color-scrollbar-normal", (object)new global::Avalonia.Media.Color((byte)26, (byte)25, (byte)29, (byte)38));
            target.Add((object)"color-scrollbar-hover", (object)new global::Avalonia.Media.Color((byte)77, (byte)25, (byte)29, (byte)38));
            // List-hover gray is the most transparent entry here, at alpha 10 of 255 (roughly 4%
            // opaque). Its RGB matches none of the ramp steps above.
            target.Add((object)"color-listhover-gray", (object)new global::Avalonia.Media.Color((byte)10, (byte)15, (byte)56, (byte)97));
            // Popping the parent pairs with the earlier PushParent. There is no try/finally, so
            // this runs only after all 197 adds have succeeded.
            sp .PopParent();
            // Completing the context's name scope finishes it once population is done. The
            // deferred factories still hold sp and run against it later, when their keys are first
            // resolved.
            sp .AvaloniaNameScope.Complete();
        }
    }
}
