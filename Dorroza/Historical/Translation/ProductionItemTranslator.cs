/*
 * Converts state expo items and make items into one historical production item type, tagged Expo
 * or Make. Durations come from the duration calculator, and statuses are mapped to historical
 * statuses. Resolve runs afterwards and fills the station, step and original-station names from
 * settings, including inactive entries.
 */
using Dorroza.Services;
using Dorroza.Settings;
using System;
using StateExpoItem = Dorroza.State.IExpoItem;
using StateMakeItem = Dorroza.State.IMakeItem;
using StateStatus = Dorroza.State.Status;
using HistoricalProductionItem = Dorroza.Historical.Site.ProductionItem;
using HistoricalProductionItemType = Dorroza.Historical.Site.ProductionItemType;
using HistoricalStatus = Dorroza.Historical.Site.Status;

namespace Dorroza.Historical.Translation;

internal class ProductionItemTranslator : IProductionItemTranslator
{
    private readonly IDurationCalculator _durationCalculator;
    private readonly ISettingsService _settingsService;

    public ProductionItemTranslator(ISettingsService settingsService, IDurationCalculator durationCalculator)
    {
        _durationCalculator = durationCalculator;
        _settingsService = settingsService;
    }

    public void Resolve(HistoricalProductionItem productionItem)
    {
        // Including inactive settings lets a station or step removed since the item was produced
        // still resolve to a name.
        var station = _settingsService.GetStation(productionItem.StationNumber, includeInactive: true);
        var step = _settingsService.GetStep(productionItem.StepNumber, includeInactive: true);
        productionItem.StationName = station.Name;
        productionItem.StepName = step.Name;
        // The translators set OriginalStationNumber only when it differs from the current station,
        // so the extra lookup happens only for moved items.
        if (productionItem.OriginalStationNumber.HasValue)
        {
            var originalStation = _settingsService.GetStation(productionItem.OriginalStationNumber.Value, includeInactive: true);
            productionItem.OriginalStationName = originalStation.Name;
        }
    }

    public HistoricalProductionItem TranslateExpoItem(StateExpoItem state)
    {
        // Expo duration runs from the make items finishing to the expo item finishing, and is 0
        // when the make side never finished.
        var duration = 0;
        if (state.MakeFinishedTime.HasValue)
        {
            var makeFinishedTime = state.MakeFinishedTime.Value;
            // FinishedTime must be set for every expo item, since the initializer below reads
            // .Value regardless of MakeFinishedTime.
            var finishedTime = state.FinishedTime!.Value;
            duration = _durationCalculator.CalculateDuration(makeFinishedTime, finishedTime);
        }
        // OriginalStationNumber is null for an item that never moved. Station 3 with original 3
        // gives null, while station 4 with original 3 gives 3. A null MakeFinishedTime or a
        // MakeStatus outside the three mapped values makes the translation throw.
        return new HistoricalProductionItem()
        {
            CanceledTime = state.CanceledTime,
            Duration = duration,
            ExpoOnly = state.IsExpoOnly,
            FinishedTime = state.FinishedTime!.Value,
            MakeFinishedTime = state.MakeFinishedTime,
            MakeStatus = Translate(state.MakeStatus),
            Order = state.Order,
            OrderItem = state.OrderItem.Id,
            OriginalStationNumber = state.Station != state.OriginalStation ? state.OriginalStation : null,
            Quantity = state.Quantity,
            ReleasedTime = state.ReleasedTime,
            StationNumber = state.Station,
            Status = Translate(state.Status),
            StepNumber = state.Step,
            SyncTime = state.SyncTime!.Value,
            Type = HistoricalProductionItemType.Expo
        };
    }

    public HistoricalProductionItem TranslateMakeItem(StateMakeItem state)
    {
        // Make duration runs from start to finish and is 0 when the item never started.
        // FinishedTime must be set either way, as the initializer reads .Value.
        var duration = state.StartedTime.HasValue ? _durationCalculator.CalculateDuration(state.StartedTime.Value, state.FinishedTime!.Value) : 0;
        // Make records carry StartedTime and RecalledTime. Expo records carry MakeFinishedTime,
        // MakeStatus and ExpoOnly instead.
        return new HistoricalProductionItem()
        {
            CanceledTime = state.CanceledTime,
            Duration = duration,
            FinishedTime = state.FinishedTime!.Value,
            Order = state.Order,
            OrderItem = state.OrderItem.Id,
            OriginalStationNumber = state.Station != state.OriginalStation ? state.OriginalStation : null,
            Quantity = state.Quantity,
            RecalledTime = state.RecalledTime,
            ReleasedTime = state.ReleasedTime,
            StartedTime = state.StartedTime,
            StationNumber = state.Station,
            Status = Translate(state.Status),
            StepNumber = state.Step,
            SyncTime = state.SyncTime!.Value,
            Type = HistoricalProductionItemType.Make
        };
    }

    private static HistoricalStatus Translate(StateStatus status)
    {
        // Finished, Pending and InProgress map to Ready, Released and Started; any other state status throws
        // NotSupportedException and fails the whole translation.
        return status switch
        {
            StateStatus.Finished => HistoricalStatus.Ready,
            StateStatus.Pending => HistoricalStatus.Released,
            StateStatus.InProgress => HistoricalStatus.Started,
            _ => throw new NotSupportedException($"Unknown status {status}"),
        };
    }
}
