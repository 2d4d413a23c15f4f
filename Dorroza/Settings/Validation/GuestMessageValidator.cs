/*
 * Reports the type name GuestMessage and accepts an integer id only when the settings service
 * finds an active guest message with it.
 */
using Dorroza.Validation;

namespace Dorroza.Settings.Validation
{
    internal class GuestMessageValidator : ISettingValidator, IIntIdValidator
    {
        private readonly ISettingsService _settingsService;
        public GuestMessageValidator(ISettingsService settingsService)
        {
            _settingsService = settingsService;
        }

        public string Type => "GuestMessage";

        public bool Validate(int number, IValidationContext context)
        {
            // Because includeInactive is false, an id of an inactive message returns false.
            return _settingsService.GetGuestMessage(number, includeInactive: false) is not null;
        }
    }
}
