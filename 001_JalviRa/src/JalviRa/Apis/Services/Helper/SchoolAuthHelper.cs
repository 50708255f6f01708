using System.Threading.Tasks;
using DotNetCampus.Logging;
using JalviRa.Apis.Services.Web.PcModuleCheck;

namespace JalviRa.Apis.Services.Helper;

/// <summary>
/// Asks the education service whether the user's school has the screen-perception permission (its device entrance).
/// </summary>
public class SchoolAuthHelper
{
    /// <summary>
    /// HasAuth: the school's device entrance is enabled. NumberOfPeopleLimit: the school has used up its activations;
    /// the service's reply tells nothing of that, so it is false.
    /// </summary>
    public async Task<(bool HasAuth, bool NumberOfPeopleLimit)> CheckIfSchoolHasAuth(ModuleUsageService service)
    {
        try
        {
            var result = await service.CheckPcModuleEnableAsync(PcModuleUrl.EasiScreenPerceptionDeviceEntrance);
            return (result.EntryCollection?.EasiScreenPerceptionDeviceEntrance?.IsEnabled is true, false);
        }
        catch (Exception ex)
        {
            Log.Error("[SchoolAuthHelper] CheckIfSchoolHasAuth failed.", ex);
            return (false, false);
        }
    }
}
