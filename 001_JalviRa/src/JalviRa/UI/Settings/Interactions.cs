using System.Reactive;
using ReactiveUI;

namespace JalviRa.UI.Settings;

/// <summary>
///  提供全局共享的 Interaction 静态实例
/// </summary>
public static class Interactions
{
    /// <summary>
    /// 输入路径等 Interaction
    /// </summary>
    public static Interaction<Unit, string> SelectFile { get; } = new Interaction<Unit, string>();
    /// <summary>
    /// Shared like SelectFile; without a registered handler, raising it throws in ReactiveUI.
    /// </summary>
    public static Interaction<string,string> InputWifiPassword { get; } = new Interaction<string, string>();
}
