/*
 * Provides an awaitable that moves the code after an await off a thread that has a synchronization
 * context. When a context is present, the continuation is queued to the default thread-pool
 * scheduler. When none is present, the await finishes synchronously on the current thread.
 * Cancellation is checked before switching and again when the await resumes.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace dralaVia.Mobile.Core.Extensions
{
    public static class AwaitExtensions
    {
        public static TaskSchedulerAwaiter SwitchOffMainThreadAsync(CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            // A null scheduler makes IsCompleted true, so the await continues inline without a
            // thread hop.
            var taskScheduler = SynchronizationContext.Current != null ? TaskScheduler.Default : null;
            return new TaskSchedulerAwaiter(taskScheduler, cancellationToken);
        }
    }

    public struct TaskSchedulerAwaiter : INotifyCompletion
    {
        readonly TaskScheduler _taskScheduler;
        readonly CancellationToken _cancellationToken;

        public bool IsCompleted => _taskScheduler == null;

        internal TaskSchedulerAwaiter(TaskScheduler taskScheduler, CancellationToken cancellationToken)
        {
            _taskScheduler = taskScheduler;
            _cancellationToken = cancellationToken;
        }

        public TaskSchedulerAwaiter GetAwaiter()
        {
            return this;
        }

        public void GetResult()
        {
            // Throws if the token was cancelled while the continuation waited in the queue.
            _cancellationToken.ThrowIfCancellationRequested();
        }

        public void OnCompleted(Action continuation)
        {
            if (_taskScheduler == null)
                throw new InvalidOperationException("IsCompleted is true, so this is unexpected.");

            Task.Factory.StartNew(continuation, CancellationToken.None, TaskCreationOptions.None, _taskScheduler);
        }
    }
}
