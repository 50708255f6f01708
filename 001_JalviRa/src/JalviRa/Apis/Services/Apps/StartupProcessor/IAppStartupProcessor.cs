/*
 * Computes the launch arguments for a mini app in its opening context, reports tool-open events,
 * and has a separate Initialize step.
 */
using System.Threading.Tasks;
using JalviRa.Apis.Services.Apps.MiniApps;

namespace JalviRa.Apis.Services.Apps.StartupProcessor;

public interface IAppStartupProcessor
{
    void Initialize();

    void ReportToolOpenEvent(string appId);

    Task<AppArgumentResult> TryGetAppStartupArgumentAsync(MiniAppInfo miniAppInfo, MiniAppInfoOpeningContext context);
}
