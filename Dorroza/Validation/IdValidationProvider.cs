namespace Dorroza.Validation;

/// <summary>
/// Picks a validator from a set by its type.
/// </summary>
public abstract class IdValidationProvider<T>(IEnumerable<IIdValidator<T>> validators) : IIdValidationProvider<T>
{
    private readonly Dictionary<string, IIdValidator<T>> _validators = validators.ToDictionary(i => i.Type);

    /// <inheritdoc />
    public IIdValidator<T>? GetValidator(string type) => _validators.GetValueOrDefault(type);
}

/// <summary>
/// An <see cref="IdValidationProvider{T}"/> of <see cref="int"/> identifiers.
/// </summary>
public abstract class IntIdValidationProvider(IEnumerable<IIdValidator<int>> validators) : IdValidationProvider<int>(validators);

/// <summary>
/// An <see cref="IdValidationProvider{T}"/> of <see cref="Guid"/> identifiers.
/// </summary>
public abstract class GuidIdValidationProvider(IEnumerable<IIdValidator<Guid>> validators) : IdValidationProvider<Guid>(validators);
