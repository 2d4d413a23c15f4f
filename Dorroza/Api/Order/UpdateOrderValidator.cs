/*
 * Accepts every UpdateOrder request, because Validate always returns null.
 */
using Dorroza.Api.Validation;

namespace Dorroza.Api.Order;

public class UpdateOrderValidator : IUpdateOrderValidator
{
    public string? Validate(UpdateOrder request)
    {
        return null;
    }
}
