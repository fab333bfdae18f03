/*
 * Wraps an asynchronous delegate as a command that reports itself unavailable while the delegate
 * runs, so a bound control cannot start a second run before the first ends.
 */
using System;
using System.Threading.Tasks;

namespace BRARETEC.Mobile.POS.Infrastructure
{
    public class AsyncCommand : AsyncCommandBase
    {
        private readonly Func<Task> m_command;

        private bool m_isExecuting;

        public AsyncCommand(Func<Task> command)
        {
            m_command = command;
        }

        public override bool CanExecute(object parameter)
        {
            return !m_isExecuting;
        }

        public override async Task ExecuteAsync(object parameter)
        {
         
            try
            {
                // The flag is set before listeners are told, so a re-query of CanExecute already
                // returns false; the finally block clears it even when the delegate throws.
                m_isExecuting = true;
                RaiseCanExecuteChanged();

                await m_command();
            }
            finally
            {
                m_isExecuting = false;
                RaiseCanExecuteChanged();
            }
        }
    }
}
