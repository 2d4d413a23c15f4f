namespace Dorroza.Validation;

/// <summary>
/// An <see cref="IIdValidator{T}"/> of <see cref="int"/> identifiers.
/// </summary>
public interface IIntIdValidator : IIdValidator<int>;
