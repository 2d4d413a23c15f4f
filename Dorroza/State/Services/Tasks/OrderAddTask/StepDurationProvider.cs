/*
 * Builds the list of step durations for a new item. When dynamic durations are enabled, predicted
 * durations come first. Durations configured on the item's settings then fill in only the steps
 * that the prediction did not cover.
 */
using System.Collections.Generic;
using System.Linq;
using Dorroza.Prediction;
using Dorroza.Settings;
using Dorroza.Settings.Aggregators;
using Dorroza.Settings.Site;

namespace Dorroza.State.Services.Tasks.OrderAddTask
{
    internal class StepDurationProvider : IStepDurationProvider
    {
        private readonly ISettingsService _settingsService;
        private readonly IPredictionService _predictionService;
        private readonly IDynamicDurationAggregator _dynamicDurationAggregator;

        public StepDurationProvider(ISettingsService settingsService, IPredictionService predictionService,
            IDynamicDurationAggregator dynamicDurationAggregator)
        {
            _settingsService = settingsService;
            _predictionService = predictionService;
            _dynamicDurationAggregator = dynamicDurationAggregator;
        }

        public List<StepDuration> GetItemDurations(NewItem item)
        {
            var durations = new List<StepDuration>();

            // With dynamic durations off, the list starts empty, so only item settings contribute.
            if (_dynamicDurationAggregator.IsEnabled)
            {
                durations = _predictionService.GetDurations(item.Name, item.SourceId).ToList();
            }

            if (item.Item.HasValue)
            {
                var itemSettings = _settingsService.GetItem(item.Item.Value, false);

                if (itemSettings != null)
                {
                    foreach (var duration in itemSettings.Durations)
                    {
                        // Prediction wins when both sources have the same step, and a step
                        // repeated in settings keeps only its first duration. For example,
                        // predicted {step 1} plus configured {1, 2} yields the prediction for 1
                        // and the setting for 2.
                        if (!durations.Any(i => i.Step == duration.Step))
                        {
                            durations.Add(new StepDuration(duration.Step, duration.Duration));
                        }
                    }
                }
            }

            // The list can be empty, for example when predictions are off and the item has no
            // number or no settings.
            return durations;
        }
    }
}
