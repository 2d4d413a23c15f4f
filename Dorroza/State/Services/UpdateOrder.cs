/*
 * Holds an order state id with the calling application's id and an optional table value.
 */
using Dorroza.State.Services.DataAnnotations;

namespace Dorroza.State.Services;

public class UpdateOrder
{
    public Guid Application { get; set; }
    [State]
    public Guid Order { get; set; }
    public string? Table { get; set; }
}
