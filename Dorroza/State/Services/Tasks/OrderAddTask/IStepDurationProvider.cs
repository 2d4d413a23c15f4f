/*
 * Contract that returns the list of step durations for one new item.
 */
#nullable enable
using Dorroza.Prediction;

namespace Dorroza.State.Services.Tasks.OrderAddTask;

internal interface IStepDurationProvider
{
    List<StepDuration> GetItemDurations(NewItem item);
}
