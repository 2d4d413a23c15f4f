/*
 * Reports a station number as valid when the settings service returns a station for it.
 */
using Dorroza.Validation;

namespace Dorroza.Settings.Validation;

internal class StationValidator(ISettingsService settingsService) : ISettingValidator
{
   private readonly ISettingsService _settingsService = settingsService;

   public string Type => "Station";

   /// <summary>
   /// The context is never consulted, so only the lookup decides.
   /// </summary>
   public bool Validate(int number, IValidationContext context) => this._settingsService.GetStation(number, false) != null;
}
