/*
 * Wraps event callbacks so Blazor runs them without re-rendering the component that owns them.
 * Each overload stores the callback in a small record and returns that record's Invoke. The
 * delegate's target is then the record, which implements IHandleEvent, so Blazor hands the event
 * to the record's HandleEventAsync instead of the component's and skips the automatic
 * StateHasChanged.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;

namespace Dorroza.Shell
{
    public static class EventUtil
    {
        public static Action AsNonRenderingEventHandler(Action callback)
            => new SyncReceiver(callback).Invoke;

        public static Action<TValue> AsNonRenderingEventHandler<TValue>(Action<TValue> callback)
            => new SyncReceiver<TValue>(callback).Invoke;

        public static Func<Task> AsNonRenderingEventHandler(Func<Task> callback)
            => new AsyncReceiver(callback).Invoke;

        public static Func<TValue, Task> AsNonRenderingEventHandler<TValue>(Func<TValue, Task> callback)
            => new AsyncReceiver<TValue>(callback).Invoke;

        private record SyncReceiver(Action callback) : ReceiverBase
        {
            public void Invoke() => callback();
        }

        private record SyncReceiver<T>(Action<T> callback) : ReceiverBase
        {
            public void Invoke(T arg) => callback(arg);
        }

        private record AsyncReceiver(Func<Task> callback) : ReceiverBase
        {
            public Task Invoke() => callback();
        }

        private record AsyncReceiver<T>(Func<T, Task> callback) : ReceiverBase
        {
            public Task Invoke(T arg) => callback(arg);
        }

        private record ReceiverBase : IHandleEvent
        {
            /// <summary>
            /// Only runs the callback and requests no render afterwards, so a handler that changes
            /// visible state must call StateHasChanged itself.
            /// </summary>
            public Task HandleEventAsync(EventCallbackWorkItem item, object arg) => item.InvokeAsync(arg);
        }
    }
}
