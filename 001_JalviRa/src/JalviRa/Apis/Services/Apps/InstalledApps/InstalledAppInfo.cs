using System;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;

namespace JalviRa.Apis.Services.Apps.InstalledApps;

/// <summary>
///     已安装的应用程序信息
/// </summary>
public partial class InstalledAppInfo {
    /// <summary>
    ///     应用程序 ID
    /// </summary>
    [JsonPropertyName("id")]
    public required string Id { get; init; }

    /// <summary>
    ///     平台类型
    /// </summary>
    [JsonPropertyName("platform")]
    public RunningPlatform RunningPlatform { get; init; } = RunningPlatform.Pc;

    /// <summary>
    ///     可执行文件路径
    /// </summary>
    [JsonIgnore]
    public string ExecutablePath { get; set; } = string.Empty;

    /// <summary>
    ///     使用 Shell 进程创建程序
    /// </summary>
    public bool UseShellProcessToken { get; init; } = true;

    /// <summary>
    ///     应用程序名称
    /// </summary>
    [JsonPropertyName("name")]
    public required string Name { get; set; }

    /// <summary>
    ///     启动参数
    /// </summary>
    [JsonIgnore]
    public string Arguments { get; set; } = string.Empty;

    /// <summary>
    ///     获取扩展后的运行参数
    /// </summary>
    /// <returns>参数包含运行参数占位符时返回空字符串，否则返回原始参数</returns>
    /// <remarks>
    ///     如果参数不包含运行参数，将返回原始参数。
    /// </remarks>
    public string GetExpandedArguments() {
        // Any single-letter field code such as %U or "%f", quoted or not, empties the whole
        // argument string rather than only removing the code, so "--new-window %U" launches with
        // no arguments.
        if (ExecCodeRegex().IsMatch(Arguments)) {
            return string.Empty;
        }

        // Text without a match is returned unchanged, so "--size 50%" keeps its arguments because
        // no letter follows the percent sign.
        return Arguments;
    }

    /// <summary>
    ///     图标路径
    /// </summary>
    [JsonIgnore]
    public string? IconPath { get; set; }

    /// <summary>
    ///     启动参数获取方法
    /// </summary>
    [JsonIgnore]
    public Func<string> StartArgs { get; init; } = static () => string.Empty;


    // Thanks: https://specifications.freedesktop.org/desktop-entry-spec/desktop-entry-spec-latest.html#exec-variables
    [GeneratedRegex(@"['""]*%[a-zA-Z]\b['""]*")]
    private static partial Regex ExecCodeRegex();
}
