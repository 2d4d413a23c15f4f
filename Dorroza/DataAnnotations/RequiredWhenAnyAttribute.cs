/*
 * Makes a member required when any public property of an exact given type on the validated object
 * equals a given value. IsValid collects the matching properties and fails with a message if the
 * object has none. Otherwise it tests each one's value, and only when one matches does
 * IsValueValid require the member to be non-null, pass the RequiredAttribute check and differ from
 * its type's default.
 */
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace Dorroza.DataAnnotations;

public class RequiredWhenAnyAttribute(Type dependentPropertyType, object? dependentPropertyValue) : RequiredAttribute
{
    public override bool RequiresValidationContext => true;

    protected override ValidationResult IsValid(object? value, ValidationContext validationContext)
    {
        var propertyInfos = GetProperties(validationContext.ObjectType);
        // An object without any property of that type is treated as a validation failure, not as
        // an unmet condition.
        if (propertyInfos.Count == 0)
        {
            return new ValidationResult($"No properties found of type {dependentPropertyType.Name}.");
        }

        var isConditionMet = CheckProperties(propertyInfos, validationContext.ObjectInstance);
        return isConditionMet ? IsValueValid(value, validationContext) : ValidationResult.Success;
    }

    private bool CheckProperties(List<PropertyInfo> properties, object instance)
    {
        foreach (var propertyInfo in properties)
        {
            // Comparison uses object.Equals on boxed values, so a null expected value matches a
            // null property, while an int 1 does not match a long 1.
            if (Equals(propertyInfo.GetValue(instance), dependentPropertyValue))
                return true;
        }

        return false;
    }

    private List<PropertyInfo> GetProperties(Type type)
    {
        // Type.GetProperties returns public instance and static properties. The match is by exact
        // type, so for typeof(bool) a bool? property is ignored, and the validated member itself
        // is included if its type matches.
        return type.GetProperties()
                   .Where(i => i.PropertyType == dependentPropertyType)
                   .ToList();
    }

    private ValidationResult? IsValueValid(object? value, ValidationContext validationContext)
    {
        bool isValid;
        if (value is null)
        {
            isValid = false;
        }
        else if (!base.IsValid(value))
        {
            isValid = false;
        }
        else
        {
            isValid = !AttributeHelper.IsDefaultValue(value, validationContext.ObjectType.GetProperty(validationContext.MemberName)!.PropertyType);
        }

        return isValid ? ValidationResult.Success : new ValidationResult(ErrorMessage);
    }
}
