using System;
using System.Windows;
using System.Windows.Input;

namespace PelneZa
{
    public class RelayCommand : ICommand
    {
        private readonly Action<object> exec;
        private readonly Func<object, bool> canExec;
        /// <summary>
        /// A null canExecute means the command is always enabled. CanExecuteChanged is never raised
        /// here, so the enable state is queried only when WPF asks.
        /// </summary>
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
