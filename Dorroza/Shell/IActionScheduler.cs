using System;
using System.Threading.Tasks;

/// <summary>
/// Schedules actions to run at designated times.
/// </summary>
internal interface IActionScheduler
{
    /// <summary>
    /// Cancels a task by specified Id.
    /// </summary>
    /// <param name="id">The Id of the task to cancel.</param>
    void Cancel(Guid? id);

    /// <summary>
    /// Disposes the scheduler and its threads.
    /// </summary>
    /// <returns>A task, representing the asynchronous operation.</returns>
    ValueTask DisposeAsync();

    /// <summary>
    /// Schedules the execution of a task at a given time.
    /// </summary>
    /// <param name="time">The time at which to execute the task</param>
    /// <param name="action">The action to execute</param>
    /// <returns>The Id of the task for cancellation</returns>
    Guid? RunAt(DateTimeOffset time,
                Action action);

    /// <summary>
    /// Schedules the execution of a task after a given delay.
    /// </summary>
    /// <param name="delay">The time to wait before executing</param>
    /// <param name="action">The action to execute</param>
    /// <returns>The Id of the task for cancellation</returns>
    Guid? RunIn(TimeSpan delay,
                Action action);

    /// <summary>
    /// Schedules the execution of a task repeatedly, every second.
    /// </summary>
    /// <param name="action">The action to execute</param>
    /// <returns>The Id of the task for cancellation</returns>
    Guid RunEverySecond(Action action);
}
