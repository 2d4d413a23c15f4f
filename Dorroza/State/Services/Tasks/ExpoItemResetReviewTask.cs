/*
 * Copies an expo item's expo order, item, order and station identifiers into a reset-review
 * command, adding no state checks of its own.
 */
using System;
using Dorroza.State.Commands;
using Dorroza.State.Timing;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Tasks;

/// <summary>
/// Represents a task that handles reset review of Expo Items.
/// </summary>
internal class ExpoItemResetReviewTask : Task<ExpoItem, ExpoItemResetReviewCommand>
{
    public ExpoItemResetReviewTask(ExpoItem model, IServiceProvider serviceProvider, ILogger logger) : base(model, serviceProvider, logger)
    {
    }

    protected override void MapModelToCommand()
    {
        Command.ExpoOrder = Model.ExpoOrder;
        Command.Item = Model.Item;
        Command.Order = Model.Order;
        Command.Station = Model.Station;
    }
}
