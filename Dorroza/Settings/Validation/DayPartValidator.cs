/*
 * Reports the type name DayPart and accepts an integer id only when the settings service finds an
 * active day part with it.
 */
using Dorroza.Validation;

namespace Dorroza.Settings.Validation
{
    internal class DayPartValidator : ISettingValidator, IIntIdValidator
    {
        private readonly ISettingsService _settingsService;
        public DayPartValidator(ISettingsService settingsService)
        {
            _settingsService = settingsService;
        }

        public string Type => "DayPart";

        public bool Validate(int number, IValidationContext context)
        {
            // An inactive day part is excluded by includeInactive: false, so its id fails.
            return _settingsService.GetDayPart(number, includeInactive: false) is not null;
        }
    }
}
