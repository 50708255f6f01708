/*
 * Used when the management client isn't installed; every GetAsync call throws a business exception
 * asking the user to install it.
 */
namespace JalviRa.Apis.Services.希沃管家;

/// <summary>
/// 希沃管家未安装时使用的客户端（<see cref="I希沃管家HttpClient"/> 的实现）。
/// </summary>
public class 希沃管家NotInstalledFakeHttpClient : I希沃管家HttpClient
{
    /// <inheritdoc />
    public Task<string> GetAsync(string urlPath)
    {
        throw new Framework.Core.BusinessException("请先安装希沃管家");
    }
}
