/*
 * Holds an order state id with an optional timing value that can only be read or set inside this
 * assembly.
 */
using Dorroza.State.Services.DataAnnotations;

namespace Dorroza.State.Services;

class OrderTimingSet
{
    [State]
    public Guid Order { get; set; }
    internal OrderTiming? Timing { get; set; }
}
