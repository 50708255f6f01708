/*
 * Runs the supplied action against an interaction set beforehand with ProvideInteraction, so the
 * same command behaves differently depending on the interaction given.
 */
using System;

namespace JalviRa.Framework.Input.Commands;

/// <summary>
/// 可交互的命令，
/// 执行命令时可通过注入不同的 <see cref="InteractiveCommandInteraction"/> 自定制命令的执行过程，
/// 达到在不同环境下执行不同的逻辑的目的。
/// </summary>
public class InteractiveCommand<TInteraction>(Action<TInteraction> action)
    : CanExecuteObservableCommand<InteractiveCommand<TInteraction>>
    where TInteraction : InteractiveCommandInteraction
{
    /// <summary>
    /// 执行命令
    /// </summary>
    public void Execute()
    {
        // Execute throws if no interaction has been provided, rather than passing null to the
        // action.
        if (_interaction is null)
        {
            throw new InvalidOperationException("The interaction must be provided before executing the command.");
        }
        try
        {
            action.Invoke(_interaction);
            ReportCompleted();
        }
        catch (Exception exception)
        {
            // The exception is rethrown with its original stack unless ReportError returns true.
            if (!ReportError(exception))
            {
                throw;
            }
        }
    }

    public override void Execute(object? parameter)
    {
        Execute();
    }

    /// <summary>
    /// 提供执行命令的交互式操作
    /// </summary>
    public InteractiveCommand<TInteraction> ProvideInteraction(TInteraction interaction)
    {
        // This replaces any earlier interaction, which then serves every later Execute call.
        _interaction = interaction;
        return this;
    }

    private TInteraction? _interaction;
}
