using System.Threading.Tasks;

namespace dralaVia.Mobile.ViewModels.Parameters
{
    public static class TaskExtensions
    {
        /// <summary>
        /// Lets the task run on without waiting for it; a failure is observed and dropped.
        /// </summary>
        public static void TryBackground(this Task task)
        {
            task?.ContinueWith(t => _ = t.Exception, TaskContinuationOptions.OnlyOnFaulted);
        }
    }
}
