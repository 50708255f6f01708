/*
 * Base for commands whose executability is a settable flag rather than computed from the
 * parameter; changes to the flag notify ICommand listeners.
 */
using System;
using System.Windows.Input;
using JalviRa.Framework.Input.Commands;

namespace JalviRa.Framework.Input.Commands;

/// <summary>
/// 基础命令，是所有 <see cref="ICommand"/> 的通用基础类。
/// </summary>
public abstract class CanExecuteCommand : ICommand
{
    private event EventHandler? CanExecuteChanged;

    /// <summary>
    /// 直接获取或设置命令是否可执行的状态值。
    /// 当设置的值变更时，将触发 <see cref="CanExecuteChanged"/> 事件。
    /// </summary>
    private bool _canExecute = true;

    public bool CanExecute
    {
        get => _canExecute;
        set
        {
            // Unchanged values are skipped, so setting false twice raises the event at most once.
            if (_canExecute == value) return;
            _canExecute = value;
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public abstract void Execute(object? parameter);

    #region ImplementIInterface

    event EventHandler? ICommand.CanExecuteChanged
    {
        add => CanExecuteChanged += value;
        remove => CanExecuteChanged -= value;
    }

    /// <summary>
    /// The parameter is ignored; the result depends only on the flag, which starts as true.
    /// </summary>
    bool ICommand.CanExecute(object? parameter)
    {
        return CanExecute;
    }

    #endregion
}
