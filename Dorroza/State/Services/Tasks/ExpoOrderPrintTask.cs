/*
 * Maps an expo order into a print command, with the model's Id becoming ExpoOrder. No state checks
 * are made, so printing does not depend on the order's status.
 */
using System;
using Dorroza.State.Commands;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Tasks;

/// <summary>
/// Represents a task that handles print of Expo Orders.
/// </summary>
internal class ExpoOrderPrintTask : Task<ExpoOrder, ExpoOrderPrintCommand>
{
    public ExpoOrderPrintTask(ExpoOrder model, IServiceProvider serviceProvider, ILogger logger) : base(model, serviceProvider, logger)
    {
    }

    protected override void MapModelToCommand()
    {
        Command.ExpoOrder = Model.Id;
        Command.Order = Model.Order;
        Command.Station = Model.Station;
    }
}
