/*
 * Reports the type name KeyIngredient and accepts an integer id only when the settings service
 * finds an active key ingredient with it.
 */
using Dorroza.Validation;

namespace Dorroza.Settings.Validation
{
    internal class KeyIngredientValidator : ISettingValidator, IIntIdValidator
    {
        private readonly ISettingsService _settingsService;
        public KeyIngredientValidator(ISettingsService settingsService)
        {
            _settingsService = settingsService;
        }

        public string Type => "KeyIngredient";

        public bool Validate(int number, IValidationContext context)
        {
            // Because includeInactive is false, an id of an inactive ingredient returns false.
            return _settingsService.GetKeyIngredient(number, includeInactive: false) is not null;
        }
    }
}
