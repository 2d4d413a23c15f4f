/*
 * Reports the type name CapacitySchedule and accepts an integer id only when the settings service
 * finds an active capacity schedule with it.
 */
using Dorroza.Validation;

namespace Dorroza.Settings.Validation
{
    internal class CapacityScheduleValidator : ISettingValidator, IIntIdValidator
    {
        private readonly ISettingsService _settingsService;
        public CapacityScheduleValidator(ISettingsService settingsService)
        {
            _settingsService = settingsService;
        }

        public string Type => "CapacitySchedule";

        public bool Validate(int number, IValidationContext context)
        {
            // Because includeInactive is false, an id of an inactive schedule returns false.
            return _settingsService.GetCapacitySchedule(number, includeInactive: false) is not null;
        }
    }
}
