/*
 * Cancels the order item behind an expo item. Validate looks up the expo item by station, expo
 * order and item, rejects one already canceled, and stores it. MapModelToCommand then targets the
 * item that GetRoot returns from its order item, using the same cancel command type as order
 * items.
 */
using System;
using Dorroza.State.Commands;
using Dorroza.State.Services.Validation;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Tasks;

/// <summary>
/// Represents a task that handles cancel of Expo Items.
/// </summary>
internal class ExpoItemCancelTask : Task<ExpoItem, OrderItemCancelCommand>
{
    /// <summary>
    /// Set only by Validate and dereferenced by MapModelToCommand, so Validate must run first or
    /// the mapping hits a null.
    /// </summary>
    private IExpoItem? _item;
    private readonly IState _state;
    private readonly IValidationHelper _validationHelper;

    public ExpoItemCancelTask(ExpoItem model, IServiceProvider serviceProvider, ILogger logger) : base(model, serviceProvider, logger)
    {
        _state = serviceProvider.GetRequiredService<IState>();
        _validationHelper = serviceProvider.GetRequiredService<IValidationHelper>();
    }

    protected override void MapModelToCommand()
    {
        // The command names the root item's order and id rather than the expo item's own
        // identifiers.
        var item = _item!.OrderItem.GetRoot();

        Command.Order = item.Order;
        Command.Item = item.Id;
    }

    protected override void Validate()
    {
        base.Validate();

        // Throws StateException if the station's expo queue, the expo order or the item is
        // missing, before the canceled check runs.
        var expoItem = _validationHelper.GetValidExpoItem(Model.Station, Model.ExpoOrder, Model.Item, _state);

        if (expoItem.CanceledTime is not null)
        {
            throw new StateException($"Expo Item {Model.Item} already canceled.");
        }

        _item = expoItem;
    }
}
