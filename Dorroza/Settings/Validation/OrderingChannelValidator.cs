/*
 * Reports the type name OrderingChannel and accepts an integer id only when the settings service
 * finds an active ordering channel with it.
 */
using Dorroza.Validation;

namespace Dorroza.Settings.Validation
{
    internal class OrderingChannelValidator : ISettingValidator, IIntIdValidator
    {
        private ISettingsService _settingsService;
        public OrderingChannelValidator(ISettingsService settingsService)
        {
            _settingsService = settingsService;
        }

        public string Type => "OrderingChannel";

        public bool Validate(int number, IValidationContext context)
        {
            // Because includeInactive is false, an id of an inactive channel returns false.
            return _settingsService.GetOrderingChannel(number, includeInactive: false) is not null;
        }
    }
}
