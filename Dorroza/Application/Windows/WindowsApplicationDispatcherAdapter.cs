/*
 * Marshals work onto the current WPF application's UI dispatcher, and does nothing once dispatcher
 * shutdown has begun.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace Dorroza.Application.Windows
{
    internal class WindowsApplicationDispatcherAdapter : IApplicationDispatcher
    {
        private static Dispatcher Dispatcher
        {
            get
            {
                return System.Windows.Application.Current.Dispatcher;
            }
        }

        public async Task InvokeAsync(Action workItem)
        {
            // Returns without queuing anything, so callers are not told that the work item was
            // dropped.
            if (Dispatcher.HasShutdownStarted) return;
            await Dispatcher.InvokeAsync(workItem);
        }

        public async Task InvokeAsync(Func<Task> workItem)
        {
            if (Dispatcher.HasShutdownStarted) return;
            // The outer await waits for the dispatcher to run the delegate, and the inner await
            // waits for the Task that delegate returned.
            await await Dispatcher.InvokeAsync(workItem);
        }
    }
}
