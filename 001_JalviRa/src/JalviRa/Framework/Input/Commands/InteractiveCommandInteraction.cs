namespace JalviRa.Framework.Input.Commands;

/// <summary>
/// 可交互命令执行时所使用的交互式操作的基类
/// </summary>
public abstract record InteractiveCommandInteraction;
