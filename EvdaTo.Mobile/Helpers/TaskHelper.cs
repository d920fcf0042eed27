using System;
using System.Threading.Tasks;

namespace EvdaTo.Mobile.Helpers
{
    /// <summary>
    /// Runs asynchronous work to completion from synchronous code (property getters, crash
    /// handlers). The work runs on the thread pool, so a caller on the UI thread does not
    /// deadlock on its own synchronization context; exceptions reach the caller unwrapped.
    /// </summary>
    public static class TaskHelper
    {
        public static T RunSynchronously<T>(Func<Task<T>> func)
        {
            return Task.Run(func).GetAwaiter().GetResult();
        }

        public static void RunSynchronously(Func<Task> func)
        {
            Task.Run(func).GetAwaiter().GetResult();
        }
    }
}
