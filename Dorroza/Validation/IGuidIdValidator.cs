namespace Dorroza.Validation;

/// <summary>
/// An <see cref="IIdValidator{T}"/> of <see cref="Guid"/> identifiers.
/// </summary>
public interface IGuidIdValidator : IIdValidator<Guid>;
