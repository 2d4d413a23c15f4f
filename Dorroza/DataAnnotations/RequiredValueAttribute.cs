/*
 * Marks a property as needing a value that is not its type's default, using the "RequiredField"
 * resource message on failure. A non-null value must pass the base RequiredAttribute check and
 * must not be the default for the declared property type, as judged by
 * AttributeHelper.IsDefaultValue.
 */
using System.ComponentModel.DataAnnotations;

namespace Dorroza.DataAnnotations;

public class RequiredValueAttribute : RequiredAttribute
{
    public override bool RequiresValidationContext => true;

    public RequiredValueAttribute()
    {
        ErrorMessageResourceName = "RequiredField";
        ErrorMessageResourceType = typeof(DataAnnotationResources);
    }

    protected override ValidationResult IsValid(object value, ValidationContext validationContext)
    {
        bool isValid;
        if (value is null)
        {
            // Null does not fail outright here; the result rests on AttributeHelper.IsDefaultValue
            // for the member's property type. The member name must name a public property, or the
            // null-forgiving lookup throws.
            isValid = !AttributeHelper.IsDefaultValue(value, validationContext.ObjectType.GetProperty(validationContext.MemberName)!.PropertyType);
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
