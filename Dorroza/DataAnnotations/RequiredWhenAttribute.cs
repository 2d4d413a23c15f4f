/*
 * Makes a member required when a named property of the validated object matches one of the
 * expected values, or does not match when the Not option is given. Each constructor builds one
 * PropertyCondition and sets the "RequiredField" resource message. IsValid asks the condition
 * whether it is met and reports a missing property when the answer is null. Otherwise it requires
 * a non-null, non-default value only while the condition holds.
 */
using System.ComponentModel.DataAnnotations;

namespace Dorroza.DataAnnotations;

public class RequiredWhenAttribute : ValidationAttribute
{
    public override bool RequiresValidationContext => true;

    private readonly PropertyCondition _condition;

    public RequiredWhenAttribute(
        string dependentPropertyName,
        object dependentPropertyValue,
        RequiredWhenOptions options = RequiredWhenOptions.None)
    {
        // The Not flag becomes false in the condition's third argument, and None leaves it true.
        _condition = new PropertyCondition(dependentPropertyName, [dependentPropertyValue], !options.HasFlag(RequiredWhenOptions.Not));
        ErrorMessageResourceName = "RequiredField";
        ErrorMessageResourceType = typeof(DataAnnotationResources);
    }

    /// <summary>
    /// Required whenever the named property holds a value.
    /// </summary>
    public RequiredWhenAttribute(string dependentPropertyName)
        : this(dependentPropertyName, null!, RequiredWhenOptions.Not)
    {
    }

    public RequiredWhenAttribute(
        string dependentPropertyName,
        object firstDependentPropertyValue,
        params object[] additionalDependentPropertyValues)
    {
        // The multi-value form always passes true, so it has no Not option; for example ("Status",
        // 1, 2, 3) yields the expected values [1, 2, 3].
        var values = BuildValues(firstDependentPropertyValue, additionalDependentPropertyValues);
        _condition = new PropertyCondition(dependentPropertyName, values, true);

        ErrorMessageResourceName = "RequiredField";
        ErrorMessageResourceType = typeof(DataAnnotationResources);
    }

    protected override ValidationResult IsValid(object? value, ValidationContext validationContext)
    {
        var conditionMet = _condition.IsMet(validationContext.ObjectInstance);

        if (conditionMet is null)
        {
            // A missing dependent property is reported as a failure of this member rather than
            // thrown.
            return new ValidationResult($"{_condition.Name} property not found.");
        }

        return conditionMet.Value ? IsValueValid(value, validationContext) : ValidationResult.Success;
    }

    private static object[] BuildValues(object firstDependentPropertyValue, object[] additionalDependentPropertyValues)
    {
        var values = new object[additionalDependentPropertyValues.Length + 1];
        // The first value takes slot 0 and the params values are copied after it, so an empty
        // params array gives a one-element array.
        values[0] = firstDependentPropertyValue!;
        Array.Copy(additionalDependentPropertyValues, 0, values, 1, additionalDependentPropertyValues.Length);
        return values;
    }

    private ValidationResult? IsValueValid(object? value, ValidationContext validationContext)
    {
        bool isValid;
        if (value is null)
        {
            isValid = false;
        }
        else
        {
            // There is no RequiredAttribute check, since this class derives from
            // ValidationAttribute, so whether a non-null value counts as empty rests only on
            // AttributeHelper.IsDefaultValue.
            isValid = !AttributeHelper.IsDefaultValue(value, validationContext.ObjectType.GetProperty(validationContext.MemberName)!.PropertyType);
        }

        return isValid ? ValidationResult.Success : new ValidationResult(ErrorMessage);
    }
}
