/*
 * Reports the type name ItemFormat and accepts an integer id only when the settings service finds
 * an active item format with it.
 */
using Dorroza.Validation;

namespace Dorroza.Settings.Validation
{
    internal class ItemFormatValidator : ISettingValidator, IIntIdValidator
    {
        private readonly ISettingsService _settingsService;
        public ItemFormatValidator(ISettingsService settingsService)
        {
            _settingsService = settingsService;
        }

        public string Type => "ItemFormat";

        public bool Validate(int number, IValidationContext context)
        {
            // An inactive item format is excluded by includeInactive: false, so its id fails.
            return _settingsService.GetItemFormat(number, includeInactive: false) is not null;
        }
    }
}
