using Dorroza.Api.Validation;

namespace Dorroza.Api.Order;

/// <summary>
/// Validates a new order received through the API.
/// </summary>
public interface IOrderValidator : IValidator<NewOrder>
{
}
