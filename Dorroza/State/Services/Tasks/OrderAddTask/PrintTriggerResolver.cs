/*
 * Works out which print trigger applies to a workflow step. The step's own trigger is the default.
 * When the given destination has a print config whose entry matches the step, that entry's trigger
 * replaces it. The result is then mapped from the settings enum to the state enum.
 */
using System.Linq;
using Dorroza.Settings;
using Dorroza.Settings.Site;

namespace Dorroza.State.Services.Tasks.OrderAddTask
{
    /// <summary>
    /// Resolves the effective print trigger for a workflow step by consulting
    /// per-destination print config overrides.
    /// </summary>
    internal class PrintTriggerResolver : IPrintTriggerResolver
    {
        private readonly ISettingsService _settingsService;

        public PrintTriggerResolver(ISettingsService settingsService)
        {
            _settingsService = settingsService;
        }

        public PrintTrigger Resolve(Step step, int? destination)
        {
            // Start with the base print trigger from the step.
            var trigger = step.PrintTrigger;

            // Check for destination print trigger overrides.
            if (destination.HasValue)
            {
                var destinationSettings = _settingsService.GetDestination(destination.Value, false);

                // The null-conditional check compared with true skips the override in two cases:
                // the destination is unknown, or it has no print config.
                if (destinationSettings?.PrintConfig.HasValue == true)
                {
                    var printConfig = _settingsService.GetPrintConfig(
                        destinationSettings.PrintConfig.Value, false);

                    if (printConfig != null)
                    {
                        // Only the first entry whose Step equals the step number is used, so later
                        // duplicates for the same step have no effect.
                        var stepPrintTrigger = printConfig.PrintTriggers
                            .FirstOrDefault(p => p.Step == step.Number);

                        if (stepPrintTrigger != null)
                        {
                            trigger = stepPrintTrigger.PrintTrigger;
                        }
                    }
                }
            }

            // Site trigger values other than Start, Finish and Release map to default, which is
            // the zero value of the state enum.
            return trigger switch
            {
                Dorroza.Settings.Site.PrintTrigger.Start => PrintTrigger.Start,
                Dorroza.Settings.Site.PrintTrigger.Finish => PrintTrigger.Finish,
                Dorroza.Settings.Site.PrintTrigger.Release => PrintTrigger.Release,
                _ => default
            };
        }
    }
}
