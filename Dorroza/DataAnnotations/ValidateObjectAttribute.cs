/*
 * Validates the object or collection held by a property by running full DataAnnotations validation
 * on it and returning the first failure. IsValid takes the collection path when the declared type
 * is ICollection<T> or implements it, and the single-object path otherwise. Both paths treat a
 * null value as success. Both give nested validation a child context that shares the parent's
 * Items.
 */
using System.Collections;
using System.ComponentModel.DataAnnotations;

namespace Dorroza.DataAnnotations;

[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
public class ValidateObjectAttribute : ValidationAttribute
{
    public const string RootObjectInstance = nameof(RootObjectInstance);

    public override bool RequiresValidationContext => true;

    protected override ValidationResult? IsValid(object? value, ValidationContext validationContext)
    {
        var propertyType = validationContext.ObjectType.GetProperty(validationContext.MemberName!)!.PropertyType;
        // Arrays and List<T> implement ICollection<T> and take the collection path; string does
        // not, so it is validated as a single object.
        var collectionInterface = propertyType.IsInterface && propertyType.IsGenericType && propertyType.GetGenericTypeDefinition() == typeof(ICollection<>)
            ? propertyType
            : propertyType.GetInterface("ICollection`1");
        if (collectionInterface is null)
        {
            return ValidateObject(value, validationContext);
        }

        return ValidateCollection(value, validationContext, collectionInterface);
    }

    private static ValidationResult? ValidateCollection(object? value, ValidationContext validationContext, Type collectionInterface)
    {
        // Element types in the System namespace, such as int or string, throw an
        // InvalidOperationException at validation time instead of producing a result, so
        // List<string> on the property always throws.
        if (collectionInterface.GetGenericArguments()[0].FullName!.StartsWith("System."))
        {
            throw new InvalidOperationException("Must be applied to complex collection.");
        }

        if (value is null)
        {
            return ValidationResult.Success;
        }

        foreach (var item in (IEnumerable)value)
        {
            // A null item has nothing to validate a context on, so it fails instead of throwing.
            if (item is null)
            {
                return new ValidationResult($"The {validationContext.DisplayName} field cannot contain a null item.");
            }

            // The parent context is passed as the service provider and its Items dictionary is
            // shared, so entries set by the caller reach nested validation.
            var context = new ValidationContext(item, validationContext, validationContext.Items);
            var results = new List<ValidationResult>();
            // Passing validateAllProperties: true checks every validation attribute on the item's
            // properties, not only Required ones, and a nested ValidateObject attribute recurses
            // further.
            if (!Validator.TryValidateObject(item, context, results, validateAllProperties: true))
            {
                // Only the first failure is returned and later items go unchecked; its member
                // names refer to the item's property, not to this collection property.
                return results[0];
            }
        }

        return ValidationResult.Success;
    }

    private static ValidationResult? ValidateObject(object? value, ValidationContext validationContext)
    {
        // A null object passes, so presence must be enforced by a separate required attribute.
        if (value is null)
        {
            return ValidationResult.Success;
        }

        var context = new ValidationContext(value, validationContext, validationContext.Items);
        var results = new List<ValidationResult>();
        if (Validator.TryValidateObject(value, context, results, validateAllProperties: true))
        {
            return ValidationResult.Success;
        }

        return results[0];
    }
}
