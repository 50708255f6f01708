/*
 * Serves the names and prompts of the mini apps under the MiniApp key prefix, one property per
 * key. Each getter passes its fixed key to Get0 on the provider supplied to the constructor. Text
 * is therefore fetched on every read and reflects whatever the provider returns at that moment.
 * Every entry uses Get0, so none takes format arguments.
 */
using System.ComponentModel;
using System.Diagnostics;
namespace dotnetCampus.Localizations
{
    /// <summary>
    /// The debugger display reads only the provider's IetfLanguageTag, so inspecting an instance
    /// triggers none of the lookups below.
    /// </summary>
    [DebuggerDisplay("[{" + nameof(LocalizedStringProvider) + ".IetfLanguageTag}] Lang.MiniApp.???")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class ImmutableLocalizedValues_MiniApp : ILocalizedValues_MiniApp
    {
        /// <summary>
        /// Assigned once by the constructor and never reassigned in this class; every property
        /// reads it through LocalizedStringProvider.
        /// </summary>
        ILocalizedStringProvider m_provider;
        /// <summary>
        /// The provider is stored without a null check; with null, construction succeeds and the
        /// first property read throws NullReferenceException.
        /// </summary>
        public ImmutableLocalizedValues_MiniApp(ILocalizedStringProvider provider)
        {
            m_provider = provider;
        }
        public ILocalizedStringProvider LocalizedStringProvider => m_provider;
        /// <summary>
        /// Property order has no effect, since each lookup depends only on its own key string.
        /// </summary>
        public LocalizedString ToAdd => LocalizedStringProvider.Get0("MiniApp.ToAdd");
        public LocalizedString NoMiniAppsClickRightTopSettings => LocalizedStringProvider.Get0("MiniApp.NoMiniAppsClickRightTopSettings");
        /// <summary>
        /// WidgetDayLeft uses Get0 and takes no argument, unlike the one-argument Get1 entries in
        /// Confirm.EO.
        /// </summary>
        public LocalizedString WidgetDayLeft => LocalizedStringProvider.Get0("MiniApp.WidgetDayLeft");
        public LocalizedString Upload => LocalizedStringProvider.Get0("MiniApp.Upload");
        public LocalizedString Unknown => LocalizedStringProvider.Get0("MiniApp.Unknown");
        public LocalizedString Timer => LocalizedStringProvider.Get0("MiniApp.Timer");
        public LocalizedString TaskManager => LocalizedStringProvider.Get0("MiniApp.TaskManager");
        public LocalizedString SystemMonitor => LocalizedStringProvider.Get0("MiniApp.SystemMonitor");
        public LocalizedString SystemDesktop => LocalizedStringProvider.Get0("MiniApp.SystemDesktop");
        public LocalizedString Stopwatch => LocalizedStringProvider.Get0("MiniApp.Stopwatch");
        public LocalizedString Spotlight => LocalizedStringProvider.Get0("MiniApp.Spotlight");
        public LocalizedString VelsatecDesktop => LocalizedStringProvider.Get0("MiniApp.VelsatecDesktop");
        public LocalizedString ScreenShot => LocalizedStringProvider.Get0("MiniApp.ScreenShot");
        public LocalizedString RunCmd => LocalizedStringProvider.Get0("MiniApp.RunCmd");
        public LocalizedString RollCall => LocalizedStringProvider.Get0("MiniApp.RollCall");
        public LocalizedString Record => LocalizedStringProvider.Get0("MiniApp.Record");
        public LocalizedString ProgramMinimize => LocalizedStringProvider.Get0("MiniApp.ProgramMinimize");
        public LocalizedString ProgramMaximize => LocalizedStringProvider.Get0("MiniApp.ProgramMaximize");
        public LocalizedString ProgramExit => LocalizedStringProvider.Get0("MiniApp.ProgramExit");
        public LocalizedString NoiseMeter => LocalizedStringProvider.Get0("MiniApp.NoiseMeter");
        public LocalizedString Metronome => LocalizedStringProvider.Get0("MiniApp.Metronome");
        public LocalizedString Magnifier => LocalizedStringProvider.Get0("MiniApp.Magnifier");
        public LocalizedString LuckyRandom => LocalizedStringProvider.Get0("MiniApp.LuckyRandom");
        public LocalizedString Keyboard => LocalizedStringProvider.Get0("MiniApp.Keyboard");
        public LocalizedString HalfScreen => LocalizedStringProvider.Get0("MiniApp.HalfScreen");
        public LocalizedString FrostScreen => LocalizedStringProvider.Get0("MiniApp.FrostScreen");
        public LocalizedString Folder => LocalizedStringProvider.Get0("MiniApp.Folder");
        public LocalizedString Answer => LocalizedStringProvider.Get0("MiniApp.Answer");
        public LocalizedString Annotation => LocalizedStringProvider.Get0("MiniApp.Annotation");
        /// <summary>
        /// Reads MiniApp.AllApps, distinct from Handy.AllApps, so the two can be translated
        /// differently.
        /// </summary>
        public LocalizedString AllApps => LocalizedStringProvider.Get0("MiniApp.AllApps");
        /// <summary>
        /// Returns Lang.MiniApp., which is Lang. followed by the prefix of every key above.
        /// </summary>
        public override string ToString() => "Lang.MiniApp.";
    }
}
