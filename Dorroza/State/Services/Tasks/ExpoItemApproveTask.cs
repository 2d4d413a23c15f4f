/*
 * Maps an expo item approval into a command, copying its identifiers. When the station is found in
 * settings, it also sets whether approving finishes the related make items.
 */
using System;
using Dorroza.State.Commands;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Tasks;

/// <summary>
/// Represents a task that handles approval of Expo Items.
/// </summary>
internal class ExpoItemApproveTask : Task<ExpoItem, ExpoItemApproveCommand>
{
    private readonly Dorroza.Settings.ISettingsService _settingsService;
    public ExpoItemApproveTask(ExpoItem model, IServiceProvider serviceProvider, ILogger logger) : base(model, serviceProvider, logger)
    {
        // The settings service is resolved from the provider, unlike the other dependencies, which
        // are supplied by the base constructor arguments.
        _settingsService = serviceProvider.GetRequiredService<Dorroza.Settings.ISettingsService>();
    }

    protected override void MapModelToCommand()
    {
        // A station missing from settings leaves FinishMakeItems at its default instead of failing
        // the task.
        var station = _settingsService.GetStation(Model.Station, false);

        if (station is not null)
        {
            Command.FinishMakeItems = station.ApproveFinishesMakeItems;
        }

        Command.ExpoOrder = Model.ExpoOrder;
        Command.Item = Model.Item;
        Command.Order = Model.Order;
        Command.Station = Model.Station;
    }
}
