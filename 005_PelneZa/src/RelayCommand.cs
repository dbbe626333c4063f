/*
 * Implements ICommand by forwarding Execute and CanExecute to stored delegates, supplied through
 * the constructor or the two properties.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace PelneZa
{
    public class RelayCommand : ICommand
    {
        private Action<object> exec;
        /// <summary>
        /// Starts as always-true, and both the constructor and CanExecuteAction replace null with
        /// the same default, so CanExecute calls it without a null check.
        /// </summary>
        private Func<object, bool> canExec = p => true;

        /// <summary>
        /// Leaves the action unset, so ExecuteAction must be assigned before Execute is called.
        /// </summary>
        public RelayCommand() { }

        /// <summary>
        /// 执行的操作
        /// </summary>
        public Action<object> ExecuteAction { get => exec; set => exec = value; }

        /// <summary>
        /// 能否执行（为空时总能执行）
        /// </summary>
        public Func<object, bool> CanExecuteAction { get => canExec; set => canExec = value ?? (p => true); }

        public RelayCommand(Action<object> execute, Func<object, bool> canExecute = null)
        {
            //当 canExecute参数为null 传入一个默认的委托
            exec = execute;
            canExec = canExecute ?? (p => true);
        }
        public void Execute(object parameter)
        {
            exec(parameter);
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return canExec(parameter);
        }
    }
}
