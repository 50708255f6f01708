/*
 * GET request for the module-check endpoint; the constructor joins the module names with commas,
 * so ("a", "b") sends "a,b".
 */
using System.Runtime.Serialization;
using Sytazo.Net.Http;

namespace JalviRa.Apis.Services.Web.PcModuleCheck;

[DataContract]
[Request("/api/v1/pcmodule/check", RequestMethods.Get)]
public class CheckPcModuleRequest : ModularRequest
{
    /// <summary>
    /// 以逗号分隔的模块名
    /// </summary>
    [DataMember(Name = "modules")]
    public string Modules { get; private set; }

    public CheckPcModuleRequest(params string[] modules)
    {
        Modules = GetModularRequestArgs(modules);
    }
}
