/*
 * Wraps one order state id, tagged with the Order state type.
 */
using Dorroza.State.Services.DataAnnotations;

namespace Dorroza.State.Services;

public class Order
{
    [State(Type = "Order")]
    public Guid Id { get; set; }
}
