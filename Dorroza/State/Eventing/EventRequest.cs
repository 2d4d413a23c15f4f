/*
 * Describes a run of events to fetch: the device, the first sequence and how many; the device is
 * fixed at construction.
 */
namespace Dorroza.State.Eventing;

public class EventRequest
{
    private readonly int _device;

    public EventRequest(int device, int fromSequence, int count)
    {
        _device = device;
        Count = count;
        FromSequence = fromSequence;
    }

    public int Device => _device;

    public int Count { get; set; }

    public int FromSequence { get; set; }
}
