/*
 * Contract with one parameterless Package call; its factory supplies an order-add command and a
 * channel.
 */
#nullable enable
using Dorroza.State.Commands;

namespace Dorroza.State.Services.Tasks.OrderAddTask;

internal interface IThresholdPackager
{
    void Package();
}
