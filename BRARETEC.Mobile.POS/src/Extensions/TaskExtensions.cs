using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BRARETEC.Mobile.POS.Extensions
{
    public static class TaskExtensions
    {
        /// <summary>
        /// Award of the task with timeout n millisec
        /// </summary>
        /// <typeparam name="TResult">Type of data to return</typeparam>
        /// <param name="task">Task to execute</param>
        /// <param name="timeout">Task timeout</param>
        /// <returns>Task with out action</returns>
        public static Task<TResult> WithTimeout<TResult>(this Task<TResult> task, TimeSpan timeout)
        {
            var resultTask = new TaskCompletionSource<TResult>(task.AsyncState);
            Device.StartTimer(timeout, () =>
            {
                resultTask.TrySetCanceled();
                return false;
            });
            task.ContinueWith(t => { resultTask.TrySetFromTask(t); });
            return resultTask.Task;
        }

        /// <summary>
        /// Async task to task
        /// </summary>
        /// <typeparam name="TResult">Type must implement Task</typeparam>
        /// <param name="resultSetter">TaskCompletionSource of TResult type</param>
        /// <param name="task">Task with TResult type information</param>
        /// <returns>return a State</returns>
        public static bool TrySetFromTask<TResult>(this TaskCompletionSource<TResult> resultSetter, Task<TResult> task)
        {
            switch (task.Status)
            {
                case TaskStatus.RanToCompletion:
                    return resultSetter.TrySetResult(task.Result);

                case TaskStatus.Faulted:
                    return resultSetter.TrySetException(task.Exception.InnerExceptions);

                case TaskStatus.Canceled:
                    return resultSetter.TrySetCanceled();

                default:
                    throw new InvalidOperationException("The task was not completed.");
            }
        }

        /// <summary>
        /// Executes the with retry.
        /// </summary>
        /// <returns>The with retry.</returns>
        /// <param name="methodToExecute">Method to execute.</param>
        /// <param name="shouldRetry">Should retry.</param>
        internal static async Task ExecuteWithRetry(Func<Task> methodToExecute, Func<bool> shouldRetry)
        {
            while (true)
            {
                try
                {
                    await methodToExecute();
                    break;
                }
                catch (Exception)
                {
                    if (!shouldRetry())
                    {
                        throw;
                    }

                    // Ignore and loop
                }
            }
        }

		/// <summary>
		/// Executes the task with retry.
		/// </summary>
		/// <returns>The task with retry.</returns>
		/// <param name="methodToExecute">Method to execute.</param>
		/// <param name="shouldRetry">Should retry.</param>
        internal static Task ExecuteAsyncWithRetry(Func<Task> methodToExecute, Func<bool> shouldRetry)
		{
			//Need to to this to allow retring in the case where ther Result Task faults.
			var tcs = new TaskCompletionSource<object>();

			try
			{
                return methodToExecute()
					.ContinueWith((t) =>
					{
						if (t.IsFaulted || t.IsCanceled)
						{
							//If we should retry
							if (shouldRetry())
							{
                                return ExecuteAsyncWithRetry(methodToExecute, shouldRetry);
							}
							else
							{
								//We should not retry: a cancelled task stays cancelled, else set Exception
								if (t.IsCanceled)
									tcs.SetCanceled();
								else
									tcs.SetException(t.Exception);
							}
						}
						else
						{
							tcs.SetResult(null);
						}

						return tcs.Task;
					
					}, TaskContinuationOptions.ExecuteSynchronously).Unwrap();
			}
			catch (Exception e)
			{
				tcs.SetException(e);
			}

			return tcs.Task;
        }

        /// <summary>
        /// Blocks the calling thread until the task finishes.
        /// </summary>
        public static TaskStatus WaitForCompletionStatus(this Task task)
        {
            if (task == null)
                throw new ArgumentNullException("task");

            ((IAsyncResult)task).AsyncWaitHandle.WaitOne();
            return task.Status;
        }

        /// <summary>
        /// Returns at once. waitEnd blocks only the outer background task, never the caller.
        /// Cancellation is checked before the action is started.
        /// </summary>
        public static void ExecuteTaskAction(Action action, CancellationToken cancellationToken, bool waitEnd)
        {
            Task.Factory.StartNew(() =>
            {
                if (cancellationToken.IsCancellationRequested)
                    return;

                var task = Task.Factory.StartNew(action, cancellationToken);
                if(waitEnd)
                    task.Wait();
            }, cancellationToken);
        }


        /// <summary>
        /// An OperationCanceledException makes the task canceled only when it carries the token ct;
        /// otherwise it becomes a fault.
        /// </summary>
        static void ExecuteForegroundTask<T>(this Task task, Func<T> taskBody, CancellationToken ct, TaskCompletionSource<T> tcs)
        {
            try
            {
                var result = taskBody();
                tcs.SetResult(result);
            }
            catch (OperationCanceledException ex)
            {
                if (ct == ex.CancellationToken)
                    tcs.SetCanceled();
                else
                    tcs.SetException(ex);
            }
            catch (Exception ex)
            {
                tcs.SetException(ex);
            }
        }
    }
}
