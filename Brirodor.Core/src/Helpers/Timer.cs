/*
 * Runs a callback repeatedly on the thread pool: the loop starts after dueTime and stops once
 * Dispose cancels the token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Brirodor.Core.Helpers
{
    internal sealed class Timer : CancellationTokenSource, IDisposable
    {
        /// <summary>
        /// If cancelled during dueTime, the continuation is skipped and the loop never starts. The
        /// period starts after each callback finishes. Cancellation is checked only between runs,
        /// and an exception thrown by the callback ends the loop.
        /// </summary>
        public Timer(TimerCallback callback, object state, int dueTime, int period)
        {
            Task.Delay(dueTime, Token)
            .ContinueWith(async (t, s) =>
            {
                var tuple = (Tuple<TimerCallback, object>)s;

                while (true)
                {
                    if (IsCancellationRequested)
                        break;

                    await Task.Run(() => tuple.Item1(tuple.Item2));
                    await Task.Delay(period);
                }
            },
            Tuple.Create(callback, state), CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion | TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
        }

        public void Dispose()
        {
            Cancel();
        }
    }
}
