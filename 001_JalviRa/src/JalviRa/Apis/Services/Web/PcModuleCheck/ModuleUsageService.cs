/*
 * Client for the module-enable check. The constructor targets the education host and adds a filter
 * that stamps every request: the client version goes in a cookie, and the auth token and app name
 * go in both cookies and headers. CheckPcModuleEnableAsync sends the module-check GET and returns
 * the typed reply.
 */
using System.Net;
using Sytazo.Net.Http;
using Sytazo.Net.WebServices;
using JalviRa.Apis.Services.Account;

namespace JalviRa.Apis.Services.Web.PcModuleCheck;

/// <summary>
/// PC 模块启用检查的服务
/// </summary>
public class ModuleUsageService : WebService
{
    /// <summary>
    /// 初始化 <see cref="ModuleUsageService"/> 类的新实例。
    /// </summary>
    public ModuleUsageService(string token)
    {
        Host = CustomContext.EduHost;
        AddRequestFilter(new BasicHttpRequestFilter(request =>
        {
            request.CookieCollection.Add(new Cookie("client_version", Esb.AppInfo.Version));
            request.CookieCollection.Add(new Cookie("x-auth-token", token));
            request.CookieCollection.Add(new Cookie("x-auth-app", "ResidentSideBar"));
            request.HeaderCollection.Add("x-auth-app", "ResidentSideBar");
            request.HeaderCollection.Add("token", token);
        }));

    }

    /// <summary>
    /// Builds the comma-joined request and awaits GetAsync for the typed reply.
    /// </summary>
    public async Task<CheckPcModuleResponse> CheckPcModuleEnableAsync(params string[] modules) 
        => await GetAsync<CheckPcModuleResponse>(new CheckPcModuleRequest(modules));

}
