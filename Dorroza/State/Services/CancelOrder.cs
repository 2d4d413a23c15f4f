/*
 * Wraps the state id of the order to cancel.
 */
using System.ComponentModel.DataAnnotations;
using Dorroza.State.Services.DataAnnotations;

namespace Dorroza.State.Services;

public class CancelOrder
{
    [State]
    public Guid Order { get; set; }
}
