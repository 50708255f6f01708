/*
 * Declares one method that asynchronously returns the discovered MiniAppInfo entries.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JalviRa.Apis.Services.Apps.MiniApps;

public interface IMiniAppFinder
{
    Task<IEnumerable<MiniAppInfo>> Find();
}
