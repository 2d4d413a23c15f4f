/*
 * Reports the type name PrintConfig and accepts an integer id only when the settings service finds
 * an active print config with it.
 */
using Dorroza.Validation;

namespace Dorroza.Settings.Validation
{
    internal class PrintConfigValidator : ISettingValidator, IIntIdValidator
    {
        private readonly ISettingsService _settingsService;
        public PrintConfigValidator(ISettingsService settingsService)
        {
            _settingsService = settingsService;
        }

        public string Type => "PrintConfig";

        public bool Validate(int number, IValidationContext context)
        {
            // Because includeInactive is false, an id of an inactive print config returns false.
            return _settingsService.GetPrintConfig(number, includeInactive: false) is not null;
        }
    }
}
