using Dorroza.Api.Validation;

namespace Dorroza.Api.Order;

/// <summary>
/// Validates an order update received through the API.
/// </summary>
public interface IUpdateOrderValidator : IValidator<UpdateOrder>
{
}
