/*
 * Optional timing offsets for a whole order, with per-item automation nested below; FinishTime
 * defaults to zero rather than null.
 */
namespace Dorroza.Api.Order.Automation;

public class OrderAutomation
{
    public TimeSpan? ReadyTime { get; set; }

    public TimeSpan? ReleaseTime { get; set; }

    public TimeSpan FinishTime { get; set; } = TimeSpan.Zero;

    public TimeSpan? FulfillTime { get; set; }

    public ItemAutomation[]? Items { get; set; }
}
