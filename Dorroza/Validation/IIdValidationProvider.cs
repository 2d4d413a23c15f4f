namespace Dorroza.Validation;

/// <summary>
/// Gives the validator of a record type.
/// </summary>
public interface IIdValidationProvider<T>
{
    /// <summary>
    /// The validator whose <see cref="IIdValidator{T}.Type"/> is <paramref name="type"/>, or null.
    /// </summary>
    IIdValidator<T>? GetValidator(string type);
}
