/*
 * Adapts an awaitable operation to the synchronous command contract: subclasses supply CanExecute
 * and ExecuteAsync, and Execute starts ExecuteAsync and awaits it without handing the task back to
 * the caller.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace BRARETEC.Mobile.POS.Infrastructure
{
    public abstract class AsyncCommandBase : IAsyncCommand
    {
        public abstract bool CanExecute(object parameter);
        public abstract Task ExecuteAsync(object parameter);

        #region ICommand Stuff
        public event EventHandler CanExecuteChanged;

        public async void Execute(object parameter)
        {
            await ExecuteAsync(parameter);
        }
        public void RaiseCanExecuteChanged()
        {
            // Copying the handler first means an unsubscribe between the null check and the call
            // cannot null it.
            EventHandler handler = CanExecuteChanged;
            if (null != handler)
            {
                handler(this, EventArgs.Empty);
            }
        }
        #endregion

    }
}
