/*
 * Contract that produces the order-add command's item list in one parameterless call.
 */
#nullable enable
using Dorroza.State.Commands;

namespace Dorroza.State.Services.Tasks.OrderAddTask;

internal interface IItemsConverter
{
    List<OrderAddCommand.Item> Convert();
}
