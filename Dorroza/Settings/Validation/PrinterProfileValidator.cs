/*
 * Checks whether a printer profile number exists by asking the settings service for that profile.
 */
using Dorroza.Validation;

namespace Dorroza.Settings.Validation;

internal class PrinterProfileValidator(ISettingsService settingsService) : ISettingValidator
{
   private readonly ISettingsService _settingsService = settingsService;

   public string Type => "PrinterProfile";

   /// <summary>
   /// The context is unused, so a null lookup alone makes the number invalid.
   /// </summary>
   public bool Validate(int number, IValidationContext context) => this._settingsService.GetPrinterProfile(number, false) != null;
}
