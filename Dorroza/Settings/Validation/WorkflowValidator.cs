/*
 * Validates a workflow number by checking that the settings service returns a non-null workflow.
 */
using Dorroza.Validation;

namespace Dorroza.Settings.Validation;

internal class WorkflowValidator(ISettingsService settingsService) : ISettingValidator
{
   private readonly ISettingsService _settingsService = settingsService;

   public string Type => "Workflow";

   /// <summary>
   /// The validation context is ignored, so only the lookup decides.
   /// </summary>
   public bool Validate(int number, IValidationContext context) => this._settingsService.GetWorkflow(number, false) != null;
}
