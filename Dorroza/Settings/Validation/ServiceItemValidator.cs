/*
 * Accepts a service item number only if the settings service finds a matching service item.
 */
using Dorroza.Validation;

namespace Dorroza.Settings.Validation;

internal class ServiceItemValidator(ISettingsService settingsService) : ISettingValidator
{
   private readonly ISettingsService _settingsService = settingsService;

   public string Type => "ServiceItem";

   /// <summary>
   /// The context is ignored, so only the lookup result decides.
   /// </summary>
   public bool Validate(int number, IValidationContext context) => this._settingsService.GetServiceItem(number, false) != null;
}
