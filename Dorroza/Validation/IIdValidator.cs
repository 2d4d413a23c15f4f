namespace Dorroza.Validation;

/// <summary>
/// Checks that an identifier names an existing record of one <see cref="Type"/>.
/// </summary>
public interface IIdValidator<in T>
{
    /// <summary>
    /// The record type that this validator checks, e.g. "Station".
    /// </summary>
    string Type { get; }

    bool Validate(T id, IValidationContext context);
}
