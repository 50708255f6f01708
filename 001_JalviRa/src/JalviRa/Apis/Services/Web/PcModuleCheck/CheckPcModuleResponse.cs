/*
 * Module-check reply: the data object maps to EntryCollection, and code and message handling is
 * inherited.
 */
using System.Runtime.Serialization;

namespace JalviRa.Apis.Services.Web.PcModuleCheck;

[DataContract]
public class CheckPcModuleResponse : CloudResponseByPopulateBase
{
    [DataMember(Name = "data")]
    public ModuleEntryCollection EntryCollection { get; set; }
}
