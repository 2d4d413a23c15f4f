/*
 * Validator that accepts any object by always returning no message.
 */
using Dorroza.Api.Validation;

namespace Dorroza.Communication.Api.Routing;

internal class NoOpValidator : IValidator
{
    public string? Validate(object data)
    {
        return null;
    }
}
