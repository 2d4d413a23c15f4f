namespace Dorroza.Validation;

/// <summary>
/// What an <see cref="IIdValidator{T}"/> may know of the object being validated.
/// </summary>
public interface IValidationContext
{
    /// <summary>
    /// The object whose property is being validated.
    /// </summary>
    object ObjectInstance { get; }
}
