using Dorroza.Validation;

namespace Dorroza.State.Services.Validation;

/// <summary>
/// Gives the state validator for a state object type.
/// </summary>
public interface IStateValidationProvider : IIdValidationProvider<Guid>;
