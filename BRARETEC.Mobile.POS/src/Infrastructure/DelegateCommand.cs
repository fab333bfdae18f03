/*
 * Wraps an action and an optional predicate as a command, casting the untyped parameter to T
 * before passing it on.
 */
using System;
using System.Windows.Input;

namespace BRARETEC.Mobile.POS.Infrastructure
{
    public class DelegateCommand<T> : ICommand
    {
        private readonly Predicate<T> m_canExecute;
        private readonly Action<T> m_execute;

        public event EventHandler CanExecuteChanged;

        public DelegateCommand(Action<T> execute) : this(execute, null) {}

        public DelegateCommand(Action<T> execute, Predicate<T> canExecute)
        {
            m_execute = execute;
            m_canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            // With no predicate, the command is always executable.
            if (null == m_canExecute)
            {
                return true;
            }
            // The cast throws when the parameter is not a T, including null when T is a value
            // type.
            return m_canExecute((T) parameter);
        }

        public void Execute(object parameter)
        {
            m_execute((T) parameter);
        }

        /// <summary>
        /// Raising this prompts bound controls to call CanExecute again.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            EventHandler handler = CanExecuteChanged;
            if (null != handler)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
