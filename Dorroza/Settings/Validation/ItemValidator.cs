/*
 * Reports the type name Item and accepts an integer id only when the settings service finds an
 * active item with it.
 */
using Dorroza.Validation;

namespace Dorroza.Settings.Validation
{
    internal class ItemValidator : ISettingValidator, IIntIdValidator
    {
        private readonly ISettingsService _settingsService;
        public ItemValidator(ISettingsService settingsService)
        {
            _settingsService = settingsService;
        }

        public string Type => "Item";

        public bool Validate(int number, IValidationContext context)
        {
            // An inactive item is excluded by includeInactive: false, so its id fails.
            return _settingsService.GetItem(number, includeInactive: false) is not null;
        }
    }
}
