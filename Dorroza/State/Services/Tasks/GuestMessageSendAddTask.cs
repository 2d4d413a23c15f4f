/*
 * Copies the guest message and order from the model into a sent command, adding no checks of its
 * own.
 */
using System;
using Dorroza.State.Commands;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Tasks;

/// <summary>
/// Represents a task that marks guest message send.
/// </summary>
internal class GuestMessageSendAddTask : Task<GuestMessageSend, GuestMessageSentCommand>
{
    public GuestMessageSendAddTask(GuestMessageSend guestMessageSend, IServiceProvider serviceProvider, ILogger logger) : base(guestMessageSend, serviceProvider, logger)
    {
    }

    protected override void MapModelToCommand()
    {
        Command.GuestMessage = Model.GuestMessage;
        Command.Order = Model.Order;
    }
}
