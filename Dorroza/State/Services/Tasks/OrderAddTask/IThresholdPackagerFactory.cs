/*
 * Factory that creates a threshold packager for an order-add command and a channel.
 */
#nullable enable
using Dorroza.State.Commands;

namespace Dorroza.State.Services.Tasks.OrderAddTask;

internal interface IThresholdPackagerFactory
{
    IThresholdPackager CreatePackager(
        OrderAddCommand command,
        int channel);
}
