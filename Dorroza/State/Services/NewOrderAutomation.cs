/*
 * Holds order automation instants. FinishTime is non-nullable, while the ready, release and
 * fulfill times are optional.
 */
namespace Dorroza.State.Services;

public class NewOrderAutomation
{
    public DateTimeOffset? ReadyTime { get; set; }
    public DateTimeOffset? ReleaseTime { get; set; }
    public DateTimeOffset FinishTime { get; set; }
    public DateTimeOffset? FulfillTime { get; set; }
}
