/*
 * OrderTimingSet command with a Timing value that is null until assigned.
 */
namespace Dorroza.State.Commands;


public class OrderTimingSetCommand : OrderCommand
{
    public OrderTiming Timing { get; set; } = null!;
}
