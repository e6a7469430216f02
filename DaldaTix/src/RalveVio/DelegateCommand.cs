/*
 * Adapts delegates to WPF's ICommand: Execute forwards the parameter to the stored action, and
 * CanExecute asks the optional predicate, treating a missing predicate as always enabled.
 */
using System;
using System.Windows.Input;

namespace RalveVio
{
    internal class DelegateCommand : ICommand
    {
        private readonly Predicate<Object> _canExecute;
        private readonly Action<Object> _execute;

        public DelegateCommand()
        {
        }

        public DelegateCommand(Action<Object> execute)
            : this(execute, null)
        {
        }

        public DelegateCommand(Action<Object> execute, Predicate<Object> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        #region ICommand Members

        public bool CanExecute(Object parameter)
        {
            if (_canExecute == null)
                return true;

            return _canExecute(parameter);
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(Object parameter)
        {
            _execute(parameter);
        }

        #endregion

        /// <summary>
        /// Nothing else raises CanExecuteChanged, so callers invoke this whenever the predicate's
        /// inputs change, which makes bound controls query CanExecute again.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            if (CanExecuteChanged != null)
                CanExecuteChanged(this, EventArgs.Empty);
        }
    }
}
