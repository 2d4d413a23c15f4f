using Dorroza.Validation;

namespace Dorroza.State.Services.Validation;

/// <summary>
/// Checks that an id names an existing state object of one type.
/// </summary>
public interface IStateValidator : IGuidIdValidator;
