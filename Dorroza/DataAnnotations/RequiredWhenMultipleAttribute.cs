/*
 * Makes a member required only when every one of several property conditions holds at once. The
 * constructor pairs each property name with the expected value at the same index. An optional
 * option at that index can invert the condition with its Not flag. IsValid evaluates the
 * conditions in order, stops at the first unmet one, and only when all hold requires a non-null,
 * non-default value. Failures carry the member name so they attach to the validated property.
 */
using System.ComponentModel.DataAnnotations;

namespace Dorroza.DataAnnotations;

/// <summary>
/// A member can carry only one of these, so all of its conditions go into one attribute's parallel
/// arrays.
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
public class RequiredWhenMultipleAttribute : ValidationAttribute
{
    public override bool RequiresValidationContext => true;

    private readonly List<PropertyCondition> _conditions;


    public RequiredWhenMultipleAttribute(string[] propertyNames, object[] expectedValues, RequiredWhenOptions[]? options = null)
    {
        if (propertyNames is null)
        {
            throw new ArgumentNullException(nameof(propertyNames), "PropertyNames cannot be null.");
        }

        if (expectedValues is null)
        {
            throw new ArgumentNullException(nameof(expectedValues), "ExpectedValues cannot be null.");
        }

        // The arrays are matched by index, so differing lengths would misalign names and values;
        // this is checked eagerly and throws.
        if (propertyNames.Length != expectedValues.Length)
        {
            throw new ArgumentException("PropertyNames and ExpectedValues must have the same length.");
        }

        // Optional: Validate options if provided
        if (options is not null && options.Length != propertyNames.Length)
        {
            throw new ArgumentException("Options must have the same length as PropertyNames.");
        }

        _conditions = [];
        for (var i = 0; i < propertyNames.Length; i++)
        {
            var condName                 = propertyNames[i];
            var condValue                = expectedValues[i];
            // With no options array every condition gets None and none is inverted. For example,
            // names ["Type", "Active"], values [1, true] and options [None, Not] make only the
            // second condition inverted.
            var condOptions              = options is not null && options.Length > i ? options[i] : default;
            var condConditionShouldBeMet = !condOptions.HasFlag(RequiredWhenOptions.Not);
            // Each condition gets a single expected value, unlike the multi-value constructor of
            // RequiredWhenAttribute.
            var condition                = new PropertyCondition(condName, [condValue!], condConditionShouldBeMet);
            _conditions.Add(condition);
        }

        ErrorMessageResourceName = "RequiredField";
        ErrorMessageResourceType = typeof(DataAnnotationResources);
    }

    protected override ValidationResult IsValid(object? value, ValidationContext validationContext)
    {
        bool allConditionsMet = true;
        foreach (var condition in _conditions)
        {
            var conditionMet = condition.IsMet(validationContext.ObjectInstance);

            if (conditionMet is null)
            {
                // A missing property is only reported when every earlier condition was met,
                // because the loop stops at the first unmet one.
                return new ValidationResult($"{condition.Name} property not found.", GetMembers(validationContext));
            }

            // Conditions combine with AND: one unmet condition makes the member optional and skips
            // the remaining checks.
            if (!conditionMet.Value)
            {
                allConditionsMet = false;
                break;
            }
        }

        return allConditionsMet ? IsValueValid(value, validationContext) : ValidationResult.Success;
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
            // The member name must name a public property of the object type, or the
            // null-forgiving dereference of the lookup throws.
            isValid = !AttributeHelper.IsDefaultValue(value, validationContext.ObjectType.GetProperty(validationContext.MemberName)!.PropertyType);
        }

        return isValid ? ValidationResult.Success : new ValidationResult(ErrorMessage, GetMembers(validationContext));
    }

    private static List<string> GetMembers(ValidationContext validationContext)
    {
        var members = new List<string>();
        // Without a member name the result carries an empty member list and is not tied to any
        // field.
        if (!string.IsNullOrEmpty(validationContext.MemberName))
        {
            members.Add(validationContext.MemberName);
        }

        return members;
    }
}
