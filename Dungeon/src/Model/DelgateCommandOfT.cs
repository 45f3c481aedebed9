/*
 * Adapts a pair of typed delegates to ICommand. Execute and CanExecute cast the untyped parameter
 * to T and forward it, and RaiseCanExecuteChanged lets the owner tell bound controls to ask again.
 */
using System;
using System.Windows.Input;

namespace Dungeon.Model
{
    public class DelgateCommand<T> : ICommand
    {
        private Action<T> ExecuteMethod;
        private Func<T, bool> CanExecuteMethod;

        public DelgateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod = null)
        {
            ExecuteMethod = executeMethod;
            CanExecuteMethod = canExecuteMethod;
        }

        public bool CanExecute(object parameter)
        {
            // With no predicate the command is always enabled. Otherwise the cast below fails when
            // the parameter is not a T.
            if (CanExecuteMethod == null)
            {
                return true;
            }
            return CanExecuteMethod((T)parameter);
        }

        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged()
        {
            if (CanExecuteChanged != null)
                CanExecuteChanged(this, EventArgs.Empty);
        }

        public void Execute(object parameter)
        {
            ExecuteMethod((T)parameter);
        }
    }
}
