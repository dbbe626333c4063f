/*
 * Adapts delegates to ICommand: Execute hands its parameter to the stored action, and CanExecute
 * consults the optional predicate.
 */
using System;
using System.Windows.Input;

namespace Commands
{
    class RelayCommand2 : ICommand
    {
        public event EventHandler CanExecuteChanged;
        readonly Action<object> action;
        readonly Predicate<object> canExecute;
        public RelayCommand2(Action<object> a)
        {
            action = a;
        }
        public RelayCommand2(Action<object> a, Predicate<object> b)
        {
            action = a;
            canExecute = b;
        }
        /// <summary>
        /// With no predicate, from the one-argument constructor, the command is always executable.
        /// </summary>
        public bool CanExecute(object a) => canExecute == null || canExecute(a);
        public void Execute(object a)
        {
            // A null action makes Execute do nothing instead of throwing.
            action?.Invoke(a);
        }
    }
}
