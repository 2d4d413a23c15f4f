/*
 * Treats a reason number as valid when the settings service can look up that reason.
 */
using Dorroza.Validation;

namespace Dorroza.Settings.Validation;

internal class ReasonValidator(ISettingsService settingsService) : ISettingValidator
{
   private readonly ISettingsService _settingsService = settingsService;

   public string Type => "Reason";

   /// <summary>
   /// The context argument plays no part in the result.
   /// </summary>
   public bool Validate(int number, IValidationContext context) => this._settingsService.GetReason(number, false) != null;
}
