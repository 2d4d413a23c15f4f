using System.Collections;
using System.ComponentModel.DataAnnotations;
using Dorroza.Validation;

namespace Dorroza.DataAnnotations;

/// <summary>
/// Validates that a property holds the identifier of an existing record, or a collection of them,
/// through the validator that <typeparamref name="TProvider"/> gives for the record type. Null
/// passes.
/// </summary>
[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
public abstract class ValidateIdAttribute<TId, TProvider> : ValidationAttribute
    where TProvider : IIdValidationProvider<TId>
{
    /// <summary>
    /// The record type. Without it the property name is the type, less a "Number" ending, and less
    /// the plural "s" on a collection (DestinationNumber gives Destination, ItemFormats ItemFormat).
    /// </summary>
    public string? Type { get; set; }

    public override bool RequiresValidationContext => true;

    protected override ValidationResult? IsValid(object? value, ValidationContext validationContext)
    {
        if (value is null)
            return ValidationResult.Success;

        var type = Type ?? GetType(validationContext.MemberName!, value is IEnumerable);
        var provider = (TProvider?)validationContext.GetService(typeof(TProvider))
            ?? throw new InvalidOperationException($"{typeof(TProvider).Name} is not registered.");
        var validator = provider.GetValidator(type)
            ?? throw new InvalidOperationException($"No validator is registered for {type}.");
        var context = new Context(validationContext.ObjectInstance);
        var ids = value is IEnumerable collection ? collection.Cast<TId>() : [(TId)value];

        foreach (var id in ids)
        {
            if (!validator.Validate(id, context))
                return new ValidationResult($"{type} {id} was not found.", [validationContext.MemberName!]);
        }

        return ValidationResult.Success;
    }

    private static string GetType(string memberName, bool isCollection)
    {
        if (memberName.EndsWith("Number", StringComparison.Ordinal))
            memberName = memberName[..^"Number".Length];

        if (isCollection && memberName.EndsWith('s'))
            memberName = memberName[..^1];

        return memberName;
    }

    private sealed class Context(object objectInstance) : IValidationContext
    {
        public object ObjectInstance { get; } = objectInstance;
    }
}

/// <summary>
/// Validates <see cref="int"/> identifiers through <typeparamref name="TProvider"/>.
/// </summary>
public class ValidateIntIdAttribute<TProvider> : ValidateIdAttribute<int, TProvider>
    where TProvider : IIdValidationProvider<int>;

/// <summary>
/// Validates <see cref="Guid"/> identifiers through <typeparamref name="TProvider"/>.
/// </summary>
public class ValidateGuidIdAttribute<TProvider> : ValidateIdAttribute<Guid, TProvider>
    where TProvider : IIdValidationProvider<Guid>;
