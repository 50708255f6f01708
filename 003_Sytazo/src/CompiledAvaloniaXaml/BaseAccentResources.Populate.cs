/*
 * Builds Avalonia resource dictionaries for a UI control library. The color palette is filled at
 * once with fixed values. Each control dictionary holds deferred entries, whose values are built
 * only when that resource is first looked up. Resources come in pairs of methods: a Populate
 * method fills a dictionary the caller supplies, and a Create method makes a new dictionary and
 * passes it to the matching Populate. Each Populate makes its own context from the caller's
 * service provider, a closure singleton for that resource and the avares URI of the source
 * resource file, sets the dictionary as root and completes the context's name scope at the end.
 * The control dictionaries push the dictionary as parent on that context before registering
 * builders and pop it right after.
 */
namespace CompiledAvaloniaXaml
{
    public partial class BaseAccentResources
    {
        /// <summary>
        /// Allocates a new dictionary on every call and lets PopulateAccents fill it with the given
        /// provider. Two calls therefore never return the same dictionary instance.
        /// </summary>
        public static global::Avalonia.Controls.ResourceDictionary CreateBaseResources(global::System.IServiceProvider obj)
        {
            global::Avalonia.Controls.ResourceDictionary reso = new global::Avalonia.Controls.ResourceDictionary();
            PopulateAccents(obj, reso);
            return reso;
        }
        /// <summary>
        /// Adds 137 color entries directly with Add, so every value exists as soon as the call
        /// returns and no builder runs later. The keys fall into numbered scales 1 to 10 per hue,
        /// followed by semantic names for text, icon, background, state, border, fill and overlay
        /// colors, most of which repeat scale values. Because Add is used rather than an indexer,
        /// none of these keys may already be in resd, and populating the same dictionary twice
        /// would try to add every key again.
        /// </summary>
        public static void PopulateColors(global::System.IServiceProvider obj, global::Avalonia.Controls.ResourceDictionary resd)
        {
            // The context gets the caller's provider, this resource's own closure singleton and
            // the avares URI of the colors file. Its name scope is the one completed at the end of
            // the method.
            global::XamlIlContext.Context<global::Avalonia.Controls.ResourceDictionary> __context = new global::XamlIlContext.Context<global::Avalonia.Controls.ResourceDictionary>(obj, new object[] { BaseAccentResources.ColorsClosure.Singleton }, "avares://Sytazo.GurnetUi.Avalonia/Accents/Colors.xaml");
            // RootObject and IntermediateRoot both point at resd, so anything that asks the
            // context for its root sees the dictionary being filled instead of a separate object.
            __context.RootObject = resd;
            __context.IntermediateRoot = resd;
            // __obj2 is kept for the StyledElement check at the end, and __obj3 receives every Add
            // below. Both refer to resd.
            global::Avalonia.Controls.ResourceDictionary __obj2 = resd;
            global::Avalonia.Controls.ResourceDictionary __obj3 = resd;
            global::Avalonia.Controls.ResourceDictionary __obj4 = __obj3 as global::Avalonia.Controls.ResourceDictionary;
            // The capacity hint of Count + 137 equals the 137 Add calls that follow, so the
            // dictionary grows once rather than step by step. On an empty resd it reserves exactly
            // 137 slots, and on one that already holds 10 entries it reserves 147. The null check
            // guards only this hint.
            if (__obj4 != null)
            {
                __obj4.EnsureCapacity(__obj4.Count + 137);
            }

            // FromUInt32 takes one packed number per color. Each key maps to a Color struct stored
            // as object, so the dictionary holds colors rather than brushes.
            __obj3.Add((object)"color-black", (object)global::Avalonia.Media.Color.FromUInt32(4278190080));
            __obj3.Add((object)"color-white", (object)global::Avalonia.Media.Color.FromUInt32(4294967295));
            __obj3.Add((object)"color-brand-1", (object)global::Avalonia.Media.Color.FromUInt32(4293459955));
            __obj3.Add((object)"color-brand-2", (object)global::Avalonia.Media.Color.FromUInt32(4289918420));
            __obj3.Add((object)"color-brand-3", (object)global::Avalonia.Media.Color.FromUInt32(4286638778));
            __obj3.Add((object)"color-brand-4", (object)global::Avalonia.Media.Color.FromUInt32(4283621540));
            __obj3.Add((object)"color-brand-5", (object)global::Avalonia.Media.Color.FromUInt32(4280866194));
            __obj3.Add((object)"color-brand-6", (object)global::Avalonia.Media.Color.FromUInt32(4278241409));
            __obj3.Add((object)"color-brand-7", (object)global::Avalonia.Media.Color.FromUInt32(4278233716));
            __obj3.Add((object)"color-brand-8", (object)global::Avalonia.Media.Color.FromUInt32(4278226020));
            __obj3.Add((object)"color-brand-9", (object)global::Avalonia.Media.Color.FromUInt32(4278217809));
            __obj3.Add((object)"color-brand-10", (object)global::Avalonia.Media.Color.FromUInt32(4278209852));
            __obj3.Add((object)"color-warning-1", (object)global::Avalonia.Media.Color.FromUInt32(4294964200));
            __obj3.Add((object)"color-warning-2", (object)global::Avalonia.Media.Color.FromUInt32(4294892735));
            __obj3.Add((object)"color-warning-3", (object)global::Avalonia.Media.Color.FromUInt32(4294754968));
            __obj3.Add((object)"color-warning-4", (object)global::Avalonia.Media.Color.FromUInt32(4294878577));
            __obj3.Add((object)"color-warning-5", (object)global::Avalonia.Media.Color.FromUInt32(4294739784));
            __obj3.Add((object)"color-warning-6", (object)global::Avalonia.Media.Color.FromUInt32(4294665761));
            __obj3.Add((object)"color-warning-7", (object)global::Avalonia.Media.Color.FromUInt32(4291577874));
            __obj3.Add((object)"color-warning-8", (object)global::Avalonia.Media.Color.FromUInt32(4289016073));
            __obj3.Add((object)"color-warning-9", (object)global::Avalonia.Media.Color.FromUInt32(4286062339));
            __obj3.Add((object)"color-warning-10", (object)global::Avalonia.Media.Color.FromUInt32(4283239936));
            __obj3.Add((object)"color-error-1", (object)global::Avalonia.Media.Color.FromUInt32(4294962664));
            __obj3.Add((object)"color-error-2", (object)global::Avalonia.Media.Color.FromUInt32(4294956233));
            __obj3.Add((object)"color-error-3", (object)global::Avalonia.Media.Color.FromUInt32(4294949034));
            __obj3.Add((object)"color-error-4", (object)global::Avalonia.Media.Color.FromUInt32(4294941322));
            __obj3.Add((object)"color-error-5", (object)global::Avalonia.Media.Color.FromUInt32(4294932843));
            __obj3.Add((object)"color-error-6", (object)global::Avalonia.Media.Color.FromUInt32(4294924364));
            __obj3.Add((object)"color-error-7", (object)global::Avalonia.Media.Color.FromUInt32(4291244333));
            __obj3.Add((object)"color-error-8", (object)global::Avalonia.Media.Color.FromUInt32(4289075481));
            __obj3.Add((object)"color-error-9", (object)global::Avalonia.Media.Color.FromUInt32(4286122253));
            __obj3.Add((object)"color-error-10", (object)global::Avalonia.Media.Color.FromUInt32(4283236357));
            // The success scale repeats the brand scale value for value. For example,
            // color-success-1 and color-brand-1 both hold 4293459955, and color-success-10 and
            // color-brand-10 both hold 4278209852. These are separate copies, so a change to one
            // scale must be made in the other as well to keep them matched.
            __obj3.Add((object)"color-success-1", (object)global::Avalonia.Media.Color.FromUInt32(4293459955));
            __obj3.Add((object)"color-success-2", (object)global::Avalonia.Media.Color.FromUInt32(4289918420));
            __obj3.Add((object)"color-success-3", (object)global::Avalonia.Media.Color.FromUInt32(4286638778));
            __obj3.Add((object)"color-success-4", (object)global::Avalonia.Media.Color.FromUInt32(4283621540));
            __obj3.Add((object)"color-success-5", (object)global::Avalonia.Media.Color.FromUInt32(4280866194));
            __obj3.Add((object)"color-success-6", (object)global::Avalonia.Media.Color.FromUInt32(4278241409));
            __obj3.Add((object)"color-success-7", (object)global::Avalonia.Media.Color.FromUInt32(4278233716));
            __obj3.Add((object)"color-success-8", (object)global::Avalonia.Media.Color.FromUInt32(4278226020));
            __obj3.Add((object)"color-success-9", (object)global::Avalonia.Media.Color.FromUInt32(4278217809));
            __obj3.Add((object)"color-success-10", (object)global::Avalonia.Media.Color.FromUInt32(4278209852));
            __obj3.Add((object)"color-yellow-1", (object)global::Avalonia.Media.Color.FromUInt32(4294966248));
            __obj3.Add((object)"color-yellow-2", (object)global::Avalonia.Media.Color.FromUInt32(4294963390));
            __obj3.Add((object)"color-yellow-3", (object)global::Avalonia.Media.Color.FromUInt32(4294960276));
            __obj3.Add((object)"color-yellow-4", (object)global::Avalonia.Media.Color.FromUInt32(4294956394));
            __obj3.Add((object)"color-yellow-5", (object)global::Avalonia.Media.Color.FromUInt32(4294951745));
            __obj3.Add((object)"color-yellow-6", (object)global::Avalonia.Media.Color.FromUInt32(4294946327));
            __obj3.Add((object)"color-yellow-7", (object)global::Avalonia.Media.Color.FromUInt32(4291724304));
            __obj3.Add((object)"color-yellow-8", (object)global::Avalonia.Media.Color.FromUInt32(4289094662));
            __obj3.Add((object)"color-yellow-9", (object)global::Avalonia.Media.Color.FromUInt32(4286137346));
            __obj3.Add((object)"color-yellow-10", (object)global::Avalonia.Media.Color.FromUInt32(4283246592));
            __obj3.Add((object)"color-blue-1", (object)global::Avalonia.Media.Color.FromUInt32(4293849852));
            __obj3.Add((object)"color-blue-2", (object)global::Avalonia.Media.Color.FromUInt32(4291092735));
            __obj3.Add((object)"color-blue-3", (object)global::Avalonia.Media.Color.FromUInt32(4288728063));
            __obj3.Add((object)"color-blue-4", (object)global::Avalonia.Media.Color.FromUInt32(4286296831));
            __obj3.Add((object)"color-blue-5", (object)global::Avalonia.Media.Color.FromUInt32(4283865343));
            __obj3.Add((object)"color-blue-6", (object)global::Avalonia.Media.Color.FromUInt32(4281563903));
            __obj3.Add((object)"color-blue-7", (object)global::Avalonia.Media.Color.FromUInt32(4280309969));
            __obj3.Add((object)"color-blue-8", (object)global::Avalonia.Media.Color.FromUInt32(4279253926));
            __obj3.Add((object)"color-blue-9", (object)global::Avalonia.Media.Color.FromUInt32(4278592377));
            __obj3.Add((object)"color-blue-10", (object)global::Avalonia.Media.Color.FromUInt32(4278194765));
            __obj3.Add((object)"color-purple-1", (object)global::Avalonia.Media.Color.FromUInt32(4293455614));
            __obj3.Add((object)"color-purple-2", (object)global::Avalonia.Media.Color.FromUInt32(4291680767));
            __obj3.Add((object)"color-purple-3", (object)global::Avalonia.Media.Color.FromUInt32(4289905150));
            __obj3.Add((object)"color-purple-4", (object)global::Avalonia.Media.Color.FromUInt32(4288129278));
            __obj3.Add((object)"color-purple-5", (object)global::Avalonia.Media.Color.FromUInt32(4286418686));
            __obj3.Add((object)"color-purple-6", (object)global::Avalonia.Media.Color.FromUInt32(4284642045));
            __obj3.Add((object)"color-purple-7", (object)global::Avalonia.Media.Color.FromUInt32(4282206160));
            __obj3.Add((object)"color-purple-8", (object)global::Avalonia.Media.Color.FromUInt32(4280296612));
            __obj3.Add((object)"color-purple-9", (object)global::Avalonia.Media.Color.FromUInt32(4278979705));
            __obj3.Add((object)"color-purple-10", (object)global::Avalonia.Media.Color.FromUInt32(4278321229));
            __obj3.Add((object)"color-gray-1", (object)global::Avalonia.Media.Color.FromUInt32(4294244089));
            __obj3.Add((object)"color-gray-2", (object)global::Avalonia.Media.Color.FromUInt32(4293717747));
            __obj3.Add((object)"color-gray-3", (object)global::Avalonia.Media.Color.FromUInt32(4292599524));
            __obj3.Add((object)"color-gray-4", (object)global::Avalonia.Media.Color.FromUInt32(4291744473));
            __obj3.Add((object)"color-gray-5", (object)global::Avalonia.Media.Color.FromUInt32(4290691788));
            __obj3.Add((object)"color-gray-6", (object)global::Avalonia.Media.Color.FromUInt32(4288784306));
            __obj3.Add((object)"color-gray-7", (object)global::Avalonia.Media.Color.FromUInt32(4286745241));
            __obj3.Add((object)"color-gray-8", (object)global::Avalonia.Media.Color.FromUInt32(4284639091));
            __obj3.Add((object)"color-gray-9", (object)global::Avalonia.Media.Color.FromUInt32(4281349440));
            __obj3.Add((object)"color-gray-10", (object)global::Avalonia.Media.Color.FromUInt32(4279835942));
            // From here on the semantic keys copy scale numbers instead of pointing at them. For
            // example, color-text-gray-primary equals color-gray-10 (4279835942), and
            // color-text-gray-secondary equals color-gray-8 (4284639091). Editing a scale entry
            // leaves these copies unchanged.
            __obj3.Add((object)"color-text-gray-primary", (object)global::Avalonia.Media.Color.FromUInt32(4279835942));
            __obj3.Add((object)"color-text-gray-secondary", (object)global::Avalonia.Media.Color.FromUInt32(4284639091));
            __obj3.Add((object)"color-text-gray-tertiary", (object)global::Avalonia.Media.Color.FromUInt32(4288784306));
            __obj3.Add((object)"color-text-gray-quaternary", (object)global::Avalonia.Media.Color.FromUInt32(4291744473));
            __obj3.Add((object)"color-text-white", (object)global::Avalonia.Media.Color.FromUInt32(4294967295));
            // color-text-brand equals color-brand-6 (4278241409), and color-text-link equals
            // color-blue-6 (4281563903), so the link color follows the blue scale and not the
            // brand scale.
            __obj3.Add((object)"color-text-brand", (object)global::Avalonia.Media.Color.FromUInt32(4278241409));
            __obj3.Add((object)"color-text-link", (object)global::Avalonia.Media.Color.FromUInt32(4281563903));
            __obj3.Add((object)"color-icon-gray-primary", (object)global::Avalonia.Media.Color.FromUInt32(4279835942));
            __obj3.Add((object)"color-icon-gray-secondary", (object)global::Avalonia.Media.Color.FromUInt32(4284639091));
            __obj3.Add((object)"color-icon-gray-tertiary", (object)global::Avalonia.Media.Color.FromUInt32(4288784306));
            __obj3.Add((object)"color-icon-gray-quaternary", (object)global::Avalonia.Media.Color.FromUInt32(4291744473));
            __obj3.Add((object)"color-icon-white", (object)global::Avalonia.Media.Color.FromUInt32(4294967295));
            __obj3.Add((object)"color-icon-brand", (object)global::Avalonia.Media.Color.FromUInt32(4278241409));
            // The background grays reuse color-gray-1 and color-gray-2. The two black backgrounds
            // reuse color-gray-8 (4284639091) and color-gray-10 (4279835942), not color-black.
            __obj3.Add((object)"color-background-white", (object)global::Avalonia.Media.Color.FromUInt32(4294967295));
            __obj3.Add((object)"color-background-gray-primary", (object)global::Avalonia.Media.Color.FromUInt32(4294244089));
            __obj3.Add((object)"color-background-gray-secondary", (object)global::Avalonia.Media.Color.FromUInt32(4293717747));
            __obj3.Add((object)"color-background-black-primary", (object)global::Avalonia.Media.Color.FromUInt32(4284639091));
            __obj3.Add((object)"color-background-black-secondary", (object)global::Avalonia.Media.Color.FromUInt32(4279835942));
            // Each brand state maps onto one step of the brand scale: normal is brand-6
            // (4278241409), hover is brand-5, pressed is brand-7, disabled is brand-2 and bg is
            // brand-1. The error, warning and success state groups below follow the same step
            // pattern against their own scales. For example, color-error-normal equals
            // color-error-6 (4294924364).
            __obj3.Add((object)"color-brand-normal", (object)global::Avalonia.Media.Color.FromUInt32(4278241409));
            __obj3.Add((object)"color-brand-hover", (object)global::Avalonia.Media.Color.FromUInt32(4280866194));
            __obj3.Add((object)"color-brand-pressed", (object)global::Avalonia.Media.Color.FromUInt32(4278233716));
            __obj3.Add((object)"color-brand-disabled", (object)global::Avalonia.Media.Color.FromUInt32(4289918420));
            __obj3.Add((object)"color-brand-bg", (object)global::Avalonia.Media.Color.FromUInt32(4293459955));
            __obj3.Add((object)"color-error-normal", (object)global::Avalonia.Media.Color.FromUInt32(4294924364));
            __obj3.Add((object)"color-error-hover", (object)global::Avalonia.Media.Color.FromUInt32(4294932843));
            __obj3.Add((object)"color-error-pressed", (object)global::Avalonia.Media.Color.FromUInt32(4291244333));
            __obj3.Add((object)"color-error-disabled", (object)global::Avalonia.Media.Color.FromUInt32(4294956233));
            __obj3.Add((object)"color-error-bg", (object)global::Avalonia.Media.Color.FromUInt32(4294962664));
            __obj3.Add((object)"color-warning-normal", (object)global::Avalonia.Media.Color.FromUInt32(4294665761));
            __obj3.Add((object)"color-warning-hover", (object)global::Avalonia.Media.Color.FromUInt32(4294739784));
            __obj3.Add((object)"color-warning-pressed", (object)global::Avalonia.Media.Color.FromUInt32(4291577874));
            __obj3.Add((object)"color-warning-disabled", (object)global::Avalonia.Media.Color.FromUInt32(4294892735));
            __obj3.Add((object)"color-warning-bg", (object)global::Avalonia.Media.Color.FromUInt32(4294964200));
            __obj3.Add((object)"color-success-normal", (object)global::Avalonia.Media.Color.FromUInt32(4278241409));
            __obj3.Add((object)"color-success-hover", (object)global::Avalonia.Media.Color.FromUInt32(4280866194));
            __obj3.Add((object)"color-success-pressed", (object)global::Avalonia.Media.Color.FromUInt32(4278233716));
            __obj3.Add((object)"color-success-disabled", (object)global::Avalonia.Media.Color.FromUInt32(4289918420));
            __obj3.Add((object)"color-success-bg", (object)global::Avalonia.Media.Color.FromUInt32(4293459955));
            // color-star repeats color-yellow-6 (4294946327) rather than any warning value.
            __obj3.Add((object)"color-star", (object)global::Avalonia.Media.Color.FromUInt32(4294946327));
            // The border and fill groups are the same list of values: white, then gray-1 through
            // gray-4. For example, color-border-tertiary and color-fill-tertiary both equal
            // color-gray-3 (4292599524).
            __obj3.Add((object)"color-border-white", (object)global::Avalonia.Media.Color.FromUInt32(4294967295));
            __obj3.Add((object)"color-border-primary", (object)global::Avalonia.Media.Color.FromUInt32(4294244089));
            __obj3.Add((object)"color-border-secondary", (object)global::Avalonia.Media.Color.FromUInt32(4293717747));
            __obj3.Add((object)"color-border-tertiary", (object)global::Avalonia.Media.Color.FromUInt32(4292599524));
            __obj3.Add((object)"color-border-quaternary", (object)global::Avalonia.Media.Color.FromUInt32(4291744473));
            __obj3.Add((object)"color-fill-white", (object)global::Avalonia.Media.Color.FromUInt32(4294967295));
            __obj3.Add((object)"color-fill-primary", (object)global::Avalonia.Media.Color.FromUInt32(4294244089));
            __obj3.Add((object)"color-fill-secondary", (object)global::Avalonia.Media.Color.FromUInt32(4293717747));
            __obj3.Add((object)"color-fill-tertiary", (object)global::Avalonia.Media.Color.FromUInt32(4292599524));
            __obj3.Add((object)"color-fill-quaternary", (object)global::Avalonia.Media.Color.FromUInt32(4291744473));
            // The last six values (the two masks, toast background, both scrollbar states and list
            // hover) repeat no scale entry and carry their own numbers.
            __obj3.Add((object)"color-mask-black", (object)global::Avalonia.Media.Color.FromUInt32(2568559910));
            __obj3.Add((object)"color-mask-white", (object)global::Avalonia.Media.Color.FromUInt32(2583691263));
            __obj3.Add((object)"color-toast-bg", (object)global::Avalonia.Media.Color.FromUInt32(3860405542));
            __obj3.Add((object)"color-scrollbar-normal", (object)global::Avalonia.Media.Color.FromUInt32(437853478));
            __obj3.Add((object)"color-scrollbar-hover", (object)global::Avalonia.Media.Color.FromUInt32(1293491494));
            __obj3.Add((object)"color-listhover-gray", (object)global::Avalonia.Media.Color.FromUInt32(168769633));
            // The root is typed as a ResourceDictionary, so this branch runs only if that object
            // is also a StyledElement. In that case the context's name scope is attached to it.
            global::Avalonia.StyledElement __ownerStyledElement;
            if ((__ownerStyledElement = (object)__obj2 as global::Avalonia.StyledElement) != null)
            {
                global::Avalonia.Controls.NameScope.SetNameScope(__ownerStyledElement, __context.AvaloniaNameScope);
            }

            // Completing the name scope comes after every entry has been added, so the scope is
            // marked finished only once the dictionary is fully populated.
            __context.AvaloniaNameScope.Complete();
        }
        /// <summary>
        /// Allocates an empty dictionary and fills it through PopulateColors. The result therefore
        /// holds exactly the 137 color entries and nothing else.
        /// </summary>
        public static global::Avalonia.Controls.ResourceDictionary CreateColors(global::System.IServiceProvider obj)
        {
            global::Avalonia.Controls.ResourceDictionary reso = new global::Avalonia.Controls.ResourceDictionary();
            PopulateColors(obj, reso);
            return reso;
        }
        /// <summary>
        /// Registers one entry keyed by the Button control type. Its value comes from
        /// ButtonBuilder.Build_1 only when that key is first resolved. The method is marked unsafe
        /// because the builder is passed as a function pointer taken with the address-of operator.
        /// </summary>
        public static unsafe void PopulateButton(global::System.IServiceProvider obj, global::Avalonia.Controls.ResourceDictionary resd)
        {
            global::XamlIlContext.Context<global::Avalonia.Controls.ResourceDictionary> __context = new global::XamlIlContext.Context<global::Avalonia.Controls.ResourceDictionary>(obj, new object[] { BaseAccentResources.ButtonClosure.Singleton }, "avares://Sytazo.GurnetUi.Avalonia/Controls/Button/Button.axaml");
            __context.RootObject = resd;
            __context.IntermediateRoot = resd;
            global::Avalonia.Controls.ResourceDictionary __obj2 = resd;
            global::Avalonia.Controls.ResourceDictionary __obj3 = __obj2;
            // PushParent makes the dictionary the current parent on the context before the
            // deferred entry is registered. The matching PopParent restores the stack. The two
            // calls must stay paired around the registration, or later steps on this context would
            // see a stale parent.
            __context.PushParent(__obj3);
            // The builder's address is cast to nint and given to the factory together with the
            // context as the IServiceProvider. The entry therefore stores a factory tied to this
            // context, not a built object.
            __obj3.AddDeferred((object)typeof(global::Sytazo.GurnetUi.Controls.Button), global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((nint)(delegate*<global::System.IServiceProvider, object>)(&BaseAccentResources.ButtonBuilder.Build_1), (global::System.IServiceProvider)__context));
            __context.PopParent();
            global::Avalonia.StyledElement __ownerStyledElement;
            if ((__ownerStyledElement = (object)__obj2 as global::Avalonia.StyledElement) != null)
            {
                global::Avalonia.Controls.NameScope.SetNameScope(__ownerStyledElement, __context.AvaloniaNameScope);
            }

            __context.AvaloniaNameScope.Complete();
        }
        /// <summary>
        /// Returns a new dictionary holding only the deferred Button entry. No builder has run yet,
        /// so creating it costs one context and one stored factory.
        /// </summary>
        public static global::Avalonia.Controls.ResourceDictionary CreateButton(global::System.IServiceProvider obj)
        {
            global::Avalonia.Controls.ResourceDictionary reso = new global::Avalonia.Controls.ResourceDictionary();
            PopulateButton(obj, reso);
            return reso;
        }
        /// <summary>
        /// Follows the same steps as PopulateButton, using the IconButton type as the key,
        /// IconButtonBuilder.Build_1 as the builder, and its own closure singleton and
        /// IconButton.axaml URI. No capacity hint is taken, since a single entry is added.
        /// </summary>
        public static unsafe void PopulateIconButton(global::System.IServiceProvider obj, global::Avalonia.Controls.ResourceDictionary resd)
        {
            // A fresh context is made per call, so the parent stack and name scope used here are
            // not shared with other dictionaries filled from the same provider.
            global::XamlIlContext.Context<global::Avalonia.Controls.ResourceDictionary> __context = new global::XamlIlContext.Context<global::Avalonia.Controls.ResourceDictionary>(obj, new object[] { BaseAccentResources.IconButtonClosure.Singleton }, "avares://Sytazo.GurnetUi.Avalonia/Controls/Button/IconButton.axaml");
            __context.RootObject = resd;
            __context.IntermediateRoot = resd;
            global::Avalonia.Controls.ResourceDictionary __obj2 = resd;
            global::Avalonia.Controls.ResourceDictionary __obj3 = __obj2;
            __context.PushParent(__obj3);
            // Keying by typeof(IconButton) rather than a string lets a lookup by the control type
            // reach this entry. If no lookup occurs, Build_1 never runs.
            __obj3.AddDeferred((object)typeof(global::Sytazo.GurnetUi.Controls.IconButton), global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((nint)(delegate*<global::System.IServiceProvider, object>)(&BaseAccentResources.IconButtonBuilder.Build_1), (global::System.IServiceProvider)__context));
            __context.PopParent();
            global::Avalonia.StyledElement __ownerStyledElement;
            if ((__ownerStyledElement = (object)__obj2 as global::Avalonia.StyledElement) != null)
            {
                global::Avalonia.Controls.NameScope.SetNameScope(__ownerStyledElement, __context.AvaloniaNameScope);
            }

            __context.AvaloniaNameScope.Complete();
        }
        /// <summary>
        /// Returns a new dictionary holding the one deferred IconButton entry built by
        /// PopulateIconButton.
        /// </summary>
        public static global::Avalonia.Controls.ResourceDictionary CreateIconButton(global::System.IServiceProvider obj)
        {
            global::Avalonia.Controls.ResourceDictionary reso = new global::Avalonia.Controls.ResourceDictionary();
            PopulateIconButton(obj, reso);
            return reso;
        }
        /// <summary>
        /// Registers a single deferred entry keyed by the ImageButton type, built by
        /// ImageButtonBuilder.Build_1 from the ImageButton.axaml context.
        /// </summary>
        public static unsafe void PopulateImageButton(global::System.IServiceProvider obj, global::Avalonia.Controls.ResourceDictionary resd)
        {
            global::XamlIlContext.Context<global::Avalonia.Controls.ResourceDictionary> __context = new global::XamlIlContext.Context<global::Avalonia.Controls.ResourceDictionary>(obj, new object[] { BaseAccentResources.ImageButtonClosure.Singleton }, "avares://Sytazo.GurnetUi.Avalonia/Controls/Button/ImageButton.axaml");
            __context.RootObject = resd;
            __context.IntermediateRoot = resd;
            global::Avalonia.Controls.ResourceDictionary __obj2 = resd;
            global::Avalonia.Controls.ResourceDictionary __obj3 = __obj2;
            // Between push and pop the dictionary is the innermost parent on the context. Only the
            // one AddDeferred call falls inside that window.
            __context.PushParent(__obj3);
            __obj3.AddDeferred((object)typeof(global::Sytazo.GurnetUi.Controls.ImageButton), global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((nint)(delegate*<global::System.IServiceProvider, object>)(&BaseAccentResources.ImageButtonBuilder.Build_1), (global::System.IServiceProvider)__context));
            __context.PopParent();
            global::Avalonia.StyledElement __ownerStyledElement;
            if ((__ownerStyledElement = (object)__obj2 as global::Avalonia.StyledElement) != null)
            {
                // The name scope is attached here only if the root object is a StyledElement. The
                // completion below runs either way.
                global::Avalonia.Controls.NameScope.SetNameScope(__ownerStyledElement, __context.AvaloniaNameScope);
            }

            __context.AvaloniaNameScope.Complete();
        }
        /// <summary>
        /// Returns a new dictionary with the ImageButton entry, built lazily on first lookup.
        /// </summary>
        public static global::Avalonia.Controls.ResourceDictionary CreateImageButton(global::System.IServiceProvider obj)
        {
            global::Avalonia.Controls.ResourceDictionary reso = new global::Avalonia.Controls.ResourceDictionary();
            PopulateImageButton(obj, reso);
            return reso;
        }
        /// <summary>
        /// Unlike the single-entry control methods, adds three deferred entries to one dictionary:
        /// two keyed by strings for geometries and one keyed by the CheckBox type. They are served
        /// by Build_1, Build_2 and Build_3 of CheckBoxBuilder, in that order. All three share the
        /// same context and pushed parent.
        /// </summary>
        public static unsafe void PopulateCheckBox(global::System.IServiceProvider obj, global::Avalonia.Controls.ResourceDictionary resd)
        {
            global::XamlIlContext.Context<global::Avalonia.Controls.ResourceDictionary> __context = new global::XamlIlContext.Context<global::Avalonia.Controls.ResourceDictionary>(obj, new object[] { BaseAccentResources.CheckBoxClosure.Singleton }, "avares://Sytazo.GurnetUi.Avalonia/Controls/CheckBox/CheckBox.axaml");
            __context.RootObject = resd;
            __context.IntermediateRoot = resd;
            global::Avalonia.Controls.ResourceDictionary __obj2 = resd;
            global::Avalonia.Controls.ResourceDictionary __obj3 = __obj2;
            __context.PushParent(__obj3);
            global::Avalonia.Controls.ResourceDictionary __obj4 = __obj3;
            // The capacity hint of Count + 3 equals the three AddDeferred calls below. On an empty
            // dictionary it reserves 3 slots, and on one holding 5 entries it reserves 8.
            global::Avalonia.Controls.ResourceDictionary __obj5 = __obj4 as global::Avalonia.Controls.ResourceDictionary;
            if (__obj5 != null)
            {
                __obj5.EnsureCapacity(__obj5.Count + 3);
            }

            // String keys are compared by their text, so Geometry.IndeterminateIcon and
            // Geometry.CheckedIcon must be spelled exactly the same wherever they are looked up.
            // Each geometry is created only when its key is first resolved.
            __obj4.AddDeferred((object)"Geometry.IndeterminateIcon", global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((nint)(delegate*<global::System.IServiceProvider, object>)(&BaseAccentResources.CheckBoxBuilder.Build_1), (global::System.IServiceProvider)__context));
            __obj4.AddDeferred((object)"Geometry.CheckedIcon", global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((nint)(delegate*<global::System.IServiceProvider, object>)(&BaseAccentResources.CheckBoxBuilder.Build_2), (global::System.IServiceProvider)__context));
            // The control entry is registered after the two geometries but inside the same
            // PushParent window, so all three factories are tied to the same parent state.
            __obj4.AddDeferred((object)typeof(global::Sytazo.GurnetUi.Controls.CheckBox), global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((nint)(delegate*<global::System.IServiceProvider, object>)(&BaseAccentResources.CheckBoxBuilder.Build_3), (global::System.IServiceProvider)__context));
            __context.PopParent();
            global::Avalonia.StyledElement __ownerStyledElement;
            if ((__ownerStyledElement = (object)__obj2 as global::Avalonia.StyledElement) != null)
            {
                global::Avalonia.Controls.NameScope.SetNameScope(__ownerStyledElement, __context.AvaloniaNameScope);
            }

            __context.AvaloniaNameScope.Complete();
        }
        /// <summary>
        /// Returns a new dictionary holding the two geometry entries and the CheckBox entry, none
        /// of them built yet.
        /// </summary>
        public static global::Avalonia.Controls.ResourceDictionary CreateCheckBox(global::System.IServiceProvider obj)
        {
            global::Avalonia.Controls.ResourceDictionary reso = new global::Avalonia.Controls.ResourceDictionary();
            PopulateCheckBox(obj, reso);
            return reso;
        }
        /// <summary>
        /// Registers one deferred entry keyed by the ImageRotateLoading type. Its context points at
        /// the loading control's resource file, and the value is built by
        /// ImageRotateLoadingBuilder.Build_1 on first lookup.
        /// </summary>
        public static unsafe void PopulateImageRotateLoading(global::System.IServiceProvider obj, global::Avalonia.Controls.ResourceDictionary resd)
        {
            // The avares URI given here is this context's source location. It differs per method,
            // so each dictionary's context carries the path of its own resource file.
            global::XamlIlContext.Context<global::Avalonia.Controls.ResourceDictionary> __context = new global::XamlIlContext.Context<global::Avalonia.Controls.ResourceDictionary>(obj, new object[] { BaseAccentResources.ImageRotateLoadingClosure.Singleton }, "avares://Sytazo.GurnetUi.Avalonia/Controls/Loading/ImageRotateLoading.axaml");
            __context.RootObject = resd;
            __context.IntermediateRoot = resd;
            global::Avalonia.Controls.ResourceDictionary __obj2 = resd;
            global::Avalonia.Controls.ResourceDictionary __obj3 = __obj2;
            __context.PushParent(__obj3);
            // Only the control-type key is added. No capacity hint is needed for a single entry.
            __obj3.AddDeferred((object)typeof(global::Sytazo.GurnetUi.Controls.ImageRotateLoading), global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((nint)(delegate*<global::System.IServiceProvider, object>)(&BaseAccentResources.ImageRotateLoadingBuilder.Build_1), (global::System.IServiceProvider)__context));
            __context.PopParent();
            global::Avalonia.StyledElement __ownerStyledElement;
            if ((__ownerStyledElement = (object)__obj2 as global::Avalonia.StyledElement) != null)
            {
                global::Avalonia.Controls.NameScope.SetNameScope(__ownerStyledElement, __context.AvaloniaNameScope);
            }

            __context.AvaloniaNameScope.Complete();
        }
        /// <summary>
        /// Returns a new dictionary with the deferred ImageRotateLoading entry.
        /// </summary>
        public static global::Avalonia.Controls.ResourceDictionary CreateImageRotateLoading(global::System.IServiceProvider obj)
        {
            global::Avalonia.Controls.ResourceDictionary reso = new global::Avalonia.Controls.ResourceDictionary();
            PopulateImageRotateLoading(obj, reso);
            return reso;
        }
        /// <summary>
        /// Registers the deferred PromptBox entry, built by PromptBoxBuilder.Build_1, using the
        /// PromptBox.axaml context and closure singleton.
        /// </summary>
        public static unsafe void PopulatePromptBox(global::System.IServiceProvider obj, global::Avalonia.Controls.ResourceDictionary resd)
        {
            global::XamlIlContext.Context<global::Avalonia.Controls.ResourceDictionary> __context = new global::XamlIlContext.Context<global::Avalonia.Controls.ResourceDictionary>(obj, new object[] { BaseAccentResources.PromptBoxClosure.Singleton }, "avares://Sytazo.GurnetUi.Avalonia/Controls/PromptBox/PromptBox.axaml");
            __context.RootObject = resd;
            __context.IntermediateRoot = resd;
            global::Avalonia.Controls.ResourceDictionary __obj2 = resd;
            global::Avalonia.Controls.ResourceDictionary __obj3 = __obj2;
            // The dictionary stays on the parent stack only while the PromptBox factory is
            // registered and is popped straight after.
            __context.PushParent(__obj3);
            __obj3.AddDeferred((object)typeof(global::Sytazo.GurnetUi.Controls.PromptBox), global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((nint)(delegate*<global::System.IServiceProvider, object>)(&BaseAccentResources.PromptBoxBuilder.Build_1), (global::System.IServiceProvider)__context));
            __context.PopParent();
            global::Avalonia.StyledElement __ownerStyledElement;
            if ((__ownerStyledElement = (object)__obj2 as global::Avalonia.StyledElement) != null)
            {
                global::Avalonia.Controls.NameScope.SetNameScope(__ownerStyledElement, __context.AvaloniaNameScope);
            }

            // The name scope is completed last, after the pop, so it is marked finished only once
            // the dictionary holds its entry.
            __context.AvaloniaNameScope.Complete();
        }
        /// <summary>
        /// Returns a new dictionary with the deferred PromptBox entry.
        /// </summary>
        public static global::Avalonia.Controls.ResourceDictionary CreatePromptBox(global::System.IServiceProvider obj)
        {
            global::Avalonia.Controls.ResourceDictionary reso = new global::Avalonia.Controls.ResourceDictionary();
            PopulatePromptBox(obj, reso);
            return reso;
        }
        /// <summary>
        /// Registers a single deferred entry keyed by the IconRadioButton type, built by
        /// IconRadioButtonBuilder.Build_1 from the IconRadioButton.axaml context.
        /// </summary>
        public static unsafe void PopulateIconRadioButton(global::System.IServiceProvider obj, global::Avalonia.Controls.ResourceDictionary resd)
        {
            global::XamlIlContext.Context<global::Avalonia.Controls.ResourceDictionary> __context = new global::XamlIlContext.Context<global::Avalonia.Controls.ResourceDictionary>(obj, new object[] { BaseAccentResources.IconRadioButtonClosure.Singleton }, "avares://Sytazo.GurnetUi.Avalonia/Controls/RadioButton/IconRadioButton.axaml");
            __context.RootObject = resd;
            __context.IntermediateRoot = resd;
            global::Avalonia.Controls.ResourceDictionary __obj2 = resd;
            global::Avalonia.Controls.ResourceDictionary __obj3 = __obj2;
            __context.PushParent(__obj3);
            // The type key here is IconRadioButton. A lookup for RadioButton or ImageRadioButton
            // will not find this entry, because each of those is registered by its own method.
            __obj3.AddDeferred((object)typeof(global::Sytazo.GurnetUi.Controls.IconRadioButton), global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((nint)(delegate*<global::System.IServiceProvider, object>)(&BaseAccentResources.IconRadioButtonBuilder.Build_1), (global::System.IServiceProvider)__context));
            __context.PopParent();
            global::Avalonia.StyledElement __ownerStyledElement;
            if ((__ownerStyledElement = (object)__obj2 as global::Avalonia.StyledElement) != null)
            {
                global::Avalonia.Controls.NameScope.SetNameScope(__ownerStyledElement, __context.AvaloniaNameScope);
            }

            __context.AvaloniaNameScope.Complete();
        }
        /// <summary>
        /// Returns a new dictionary with the deferred IconRadioButton entry.
        /// </summary>
        public static global::Avalonia.Controls.ResourceDictionary CreateIconRadioButton(global::System.IServiceProvider obj)
        {
            global::Avalonia.Controls.ResourceDictionary reso = new global::Avalonia.Controls.ResourceDictionary();
            PopulateIconRadioButton(obj, reso);
            return reso;
        }
        /// <summary>
        /// Registers the deferred ImageRadioButton entry, built by ImageRadioButtonBuilder.Build_1,
        /// using its own closure singleton and ImageRadioButton.axaml URI.
        /// </summary>
        public static unsafe void PopulateImageRadioButton(global::System.IServiceProvider obj, global::Avalonia.Controls.ResourceDictionary resd)
        {
            global::XamlIlContext.Context<global::Avalonia.Controls.ResourceDictionary> __context = new global::XamlIlContext.Context<global::Avalonia.Controls.ResourceDictionary>(obj, new object[] { BaseAccentResources.ImageRadioButtonClosure.Singleton }, "avares://Sytazo.GurnetUi.Avalonia/Controls/RadioButton/ImageRadioButton.axaml");
            __context.RootObject = resd;
            __context.IntermediateRoot = resd;
            global::Avalonia.Controls.ResourceDictionary __obj2 = resd;
            global::Avalonia.Controls.ResourceDictionary __obj3 = __obj2;
            __context.PushParent(__obj3);
            // The builder's function pointer and the context are captured now, but the entry's
            // value is made only when the ImageRadioButton key is first resolved.
            __obj3.AddDeferred((object)typeof(global::Sytazo.GurnetUi.Controls.ImageRadioButton), global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((nint)(delegate*<global::System.IServiceProvider, object>)(&BaseAccentResources.ImageRadioButtonBuilder.Build_1), (global::System.IServiceProvider)__context));
            __context.PopParent();
            global::Avalonia.StyledElement __ownerStyledElement;
            if ((__ownerStyledElement = (object)__obj2 as global::Avalonia.StyledElement) != null)
            {
                global::Avalonia.Controls.NameScope.SetNameScope(__ownerStyledElement, __context.AvaloniaNameScope);
            }

            __context.AvaloniaNameScope.Complete();
        }
        /// <summary>
        /// Returns a new dictionary with the deferred ImageRadioButton entry.
        /// </summary>
        public static global::Avalonia.Controls.ResourceDictionary CreateImageRadioButton(global::System.IServiceProvider obj)
        {
            global::Avalonia.Controls.ResourceDictionary reso = new global::Avalonia.Controls.ResourceDictionary();
            PopulateImageRadioButton(obj, reso);
            return reso;
        }
        /// <summary>
        /// Registers the deferred entry keyed by the RadioButton type, built by
        /// RadioButtonBuilder.Build_1 from the RadioButton.axaml context. It follows the same push,
        /// register, pop and complete order as the other control methods.
        /// </summary>
        public static unsafe void PopulateRadioButton(global::System.IServiceProvider obj, global::Avalonia.Controls.ResourceDictionary resd)
        {
            global::XamlIlContext.Context<global::Avalonia.Controls.ResourceDictionary> __context = new global::XamlIlContext.Context<global::Avalonia.Controls.ResourceDictionary>(obj, new object[] { BaseAccentResources.RadioButtonClosure.Singleton }, "avares://Sytazo.GurnetUi.Avalonia/Controls/RadioButton/RadioButton.axaml");
            __context.RootObject = resd;
            __context.IntermediateRoot = resd;
            global::Avalonia.Controls.ResourceDictionary __obj2 = resd;
            global::Avalonia.Controls.ResourceDictionary __obj3 = __obj2;
            __context.PushParent(__obj3);
            // Only this one factory is added between the push and the pop, so the dictionary ends
            // with a single entry beyond whatever resd already held.
            __obj3.AddDeferred((object)typeof(global::Sytazo.GurnetUi.Controls.RadioButton), global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((nint)(delegate*<global::System.IServiceProvider, object>)(&BaseAccentResources.RadioButtonBuilder.Build_1), (global::System.IServiceProvider)__context));
            __context.PopParent();
            global::Avalonia.StyledElement __ownerStyledElement;
            if ((__ownerStyledElement = (object)__obj2 as global::Avalonia.StyledElement) != null)
            {
                global::Avalonia.Controls.NameScope.SetNameScope(__ownerStyledElement, __context.AvaloniaNameScope);
            }

            // Completion is the final step here too, after the parent has been popped and the
            // optional name-scope attachment has run.
            __context.AvaloniaNameScope.Complete();
        }
        /// <summary>
        /// Returns a new dictionary holding only the deferred RadioButton entry.
        /// </summary>
        public static global::Avalonia.Controls.ResourceDictionary CreateRadioButton(global::System.IServiceProvider obj)
        {
            global::Avalonia.Controls.ResourceDictionary reso = new global::Avalonia.Controls.ResourceDictionary();
            PopulateRadioButton(obj, reso);
            return reso;
        }
    }
}
