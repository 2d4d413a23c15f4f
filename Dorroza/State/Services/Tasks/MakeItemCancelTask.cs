/*
 * Cancels the order item behind a make item. Validate finds the make item in the station's make
 * queue and refuses one that is already canceled or already finished, then stores it. Mapping
 * targets the item that GetRoot returns from the make item's order item.
 */
using System;
using Dorroza.State.Commands;
using Dorroza.State.Services.Validation;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Tasks;

/// <summary>
/// Represents a task to cancel a make item.
/// </summary>
internal class MakeItemCancelTask : Task<CancelMakeItem, OrderItemCancelCommand>
{
    /// <summary>
    /// Filled by Validate and read by MapModelToCommand, so mapping before validation would
    /// dereference null.
    /// </summary>
    private IMakeItem? _item;
    private readonly IState _state;
    private readonly IValidationHelper _validationHelper;

    public MakeItemCancelTask(CancelMakeItem model, IServiceProvider serviceProvider, ILogger logger) : base(model, serviceProvider, logger)
    {
        _state = serviceProvider.GetRequiredService<IState>();
        _validationHelper = serviceProvider.GetRequiredService<IValidationHelper>();
    }

    protected override void MapModelToCommand()
    {
        // The command names the root item's order and id, not the make item's own.
        var item = _item!.OrderItem.GetRoot();

        Command.Order = item.Order;
        Command.Item = item.Id;
    }

    protected override void Validate()
    {
        base.Validate();

        var item = _validationHelper.GetValidMakeItem(Model.Station, Model.Item, _state);

        // The canceled check comes first, so a canceled item that is also finished reports
        // "already canceled".
        if (item.IsCanceled)
        {
            throw new StateException($"Make Item {Model.Item} already canceled.");
        }

        // Finished items can no longer be canceled; any other status that is not canceled passes.
        if (item.Status == Status.Finished)
        {
            throw new StateException($"Cannot cancel Make Item {Model.Item} that is on state {Status.Finished}.");
        }

        _item = item;
    }
}
