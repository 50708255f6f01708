/*
 * Models for registering a service with its APIs, serialized by System.Text.Json. Each API carries
 * get, set and notify actions, and each action has an enabled flag and a permission level.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace JalviRa.Apis.Services.Udi.Models;

public class RegisterData
{
    /// <summary>
    /// The default service name that every RegisterData starts with.
    /// </summary>
    public const string SideBarServiceName = "residentsidebar";

    [JsonPropertyName("apis")]
    public List<ApiData> Apis { get; set; } = [];

    [JsonPropertyName("group")]
    public int Group { get; set; }

    /// <summary>
    /// Registration defaults to version 2 unless it is set otherwise.
    /// </summary>
    [JsonPropertyName("version")]
    public int Version { get; set; } = 2;

    [JsonPropertyName("serviceName")]
    public string ServiceName { get; set; } = SideBarServiceName;
}

public class ApiData
{
    [JsonPropertyName("get")]
    public ActionData Get { get; set; } = new ActionData();

    [JsonPropertyName("link")]
    public string Link { get; set; } = "";

    [JsonPropertyName("notify")]
    public ActionData Notify { get; set; } = new ActionData();

    [JsonPropertyName("set")]
    public ActionData Set { get; set; } = new ActionData();

    [JsonPropertyName("topic")]
    public string Topic { get; set; } = "";
}

public class ActionData
{
    [JsonPropertyName("enabled")]
    public bool Enabled { get; set; } = false;

    [JsonPropertyName("permission")]
    public int Permission { get; set; } = 0;
}

/// <summary>
/// Topic has no default and stays null unless it is set in an initializer; Permission can still
/// change after construction.
/// </summary>
public class RegisterApiInfo
{
    public RegisterTopicType TopicType { get; init; }

    public string Topic { get; init; }

    public int Permission { get; set; }
}
