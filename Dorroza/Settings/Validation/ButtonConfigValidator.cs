/*
 * Reports the type name ButtonConfig and accepts an integer id only when the settings service
 * finds an active button config with it.
 */
using Dorroza.Validation;

namespace Dorroza.Settings.Validation
{
    internal class ButtonConfigValidator : ISettingValidator, IIntIdValidator
    {
        private readonly ISettingsService _settingsService;
        public ButtonConfigValidator(ISettingsService settingsService)
        {
            _settingsService = settingsService;
        }

        public string Type => "ButtonConfig";

        public bool Validate(int number, IValidationContext context)
        {
            // includeInactive: false makes an inactive button config fail the same as a missing
            // one.
            return _settingsService.GetButtonConfig(number, includeInactive: false) is not null;
        }
    }
}
