/*
 * Checks the stored settings in a fixed order and returns the first failing status: day parts must
 * exist, then any configured default workflow must resolve to an active workflow.
 */
using System.Linq;

namespace Dorroza.Settings
{
    internal class SettingsValidator : ISettingsValidator
    {
        private readonly ISettingsService _settingsService;

        public SettingsValidator(ISettingsService settingsService)
        {
            _settingsService = settingsService;
        }

        public SettingsValidationStatus Validate()
        {
            // Day parts are checked first, so with neither day parts nor a valid default workflow
            // the result is NoDayParts.
            if (!ValidateDayParts())
            {
                return SettingsValidationStatus.NoDayParts;
            }

            if (!ValidateDefaultWorkflow())
            {
                return SettingsValidationStatus.DefaultWorkflowNotFound;
            }

            return SettingsValidationStatus.Valid;
        }

        public bool ValidateDayParts()
            => _settingsService.GetDayParts().Any();

        public bool ValidateDefaultWorkflow()
        {
            var settings = _settingsService.GetSystemSettings();

            // Null settings and an unset DefaultWorkflow both pass; only a set id whose
            // active-workflow lookup returns null fails.
            if (settings is not null)
            {
                if (settings.DefaultWorkflow is int defaultWorkflowId)
                {
                    if (_settingsService.GetWorkflow(defaultWorkflowId, includeInactive: false) is null)
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
