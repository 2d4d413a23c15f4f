using System.Collections.Generic;
using Dorroza.Validation;

namespace Dorroza.State.Services.Validation;

/// <summary>
/// Represents a state validation provider.
/// </summary>
/// <param name="validators">The specialized validators.</param>
internal class StateValidationProvider(IEnumerable<IStateValidator> validators) : GuidIdValidationProvider(validators), IStateValidationProvider
{
}
