/*
 * Contract that resolves a print trigger for a step and an optional destination.
 */
#nullable enable
using Dorroza.Settings.Site;

namespace Dorroza.State.Services.Tasks.OrderAddTask;

internal interface IPrintTriggerResolver
{
    PrintTrigger Resolve(Step step, int? destination);
}
