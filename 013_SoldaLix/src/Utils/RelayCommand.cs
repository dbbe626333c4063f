using System;
using System.Windows.Input;

namespace SoldaLix.Utils
{
    public class RelayCommand : ICommand
    {
        private readonly Action<object> exec;
        private readonly Func<object, bool> canExec;

        public RelayCommand(Action<object> execute, Func<object, bool> canExecute = null)
        {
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
