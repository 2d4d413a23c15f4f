/*
 * Reports the type name Destination and accepts an integer id only when the settings service finds
 * an active destination with it.
 */
using Dorroza.Validation;

namespace Dorroza.Settings.Validation
{
    internal class DestinationValidator : ISettingValidator, IIntIdValidator
    {
        private ISettingsService _settingsService;
        public DestinationValidator(ISettingsService settingsService)
        {
            _settingsService = settingsService;
        }

        public string Type => "Destination";

        public bool Validate(int number, IValidationContext context)
        {
            // An inactive destination is excluded by includeInactive: false, so its id fails.
            return _settingsService.GetDestination(number, includeInactive: false) is not null;
        }
    }
}
