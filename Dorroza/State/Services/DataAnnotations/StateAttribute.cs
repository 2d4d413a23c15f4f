/*
 * Validation attribute that checks a GUID id through the state validation provider, optionally
 * only when another property of the validated object meets a condition built from WhenPropertyName
 * and WhenPropertyValue. When the condition reports null, validation fails with a "property not
 * found" message; when it reports false, the value passes without being checked; otherwise the
 * base GUID check decides.
 */
using Dorroza.DataAnnotations;
using Dorroza.State.Services.Validation;
using System.ComponentModel.DataAnnotations;

namespace Dorroza.State.Services.DataAnnotations;

public class StateAttribute : ValidateGuidIdAttribute<IStateValidationProvider>
{
    public StateAttribute() : base() { }

    public StateAttribute(string type) { Type = type; }

    public string? WhenPropertyName { get; set; }

    public object? WhenPropertyValue { get; set; }

    protected override ValidationResult? IsValid(object? value, ValidationContext validationContext)
    {
        if (WhenPropertyName != null)
        {
            // The single WhenPropertyValue is passed as a one-element collection of accepted
            // values.
            var condition = new PropertyCondition(WhenPropertyName, [WhenPropertyValue]);

            var isMet = condition.IsMet(validationContext.ObjectInstance);

            if (isMet == null)
            {
                return new ValidationResult($"{condition.Name} property not found.");
            }
            
            if (!isMet.Value)
            {
                return ValidationResult.Success;
            }
        }
        
        return base.IsValid(value, validationContext);
    }
}
