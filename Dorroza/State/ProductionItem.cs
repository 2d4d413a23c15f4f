
/*
 * Base for station items that are produced: it adds a fixed duration, automation times, a status
 * and a release time, and leaves Cancel and Finish to subclasses.
 */
namespace Dorroza.State;

internal abstract class ProductionItem : StationItem, IProductionItemInternal
{
    private readonly IProductionItemAutomation _automation;
    
    private readonly int _duration;
    private DateTimeOffset? _releasedTime;

    protected ProductionItem(Guid id, int station, int originalStation, IOrderItemInternal orderItem, int duration, int step, IProductionItemAutomation automation)
        : base(id, station, originalStation, orderItem, step)
    {
        _automation = automation;
        _duration = duration;
    }

    public IProductionItemAutomation Automation => _automation;

    public int Duration => _duration;

    public int DurationInternal => _duration;

    public bool IsReleased => _releasedTime.HasValue;

    public DateTimeOffset? ReleasedTime => _releasedTime;

    public Status Status { get; protected set; }

    public event Action<IProductionItemInternal>? ItemIsReleasedInternal;

    public abstract void Cancel(DateTimeOffset time, int device);

    public abstract void Finish(DateTimeOffset finished, int? device, DateTimeOffset received);

    /// <summary>
    /// The time is stored before the event fires, so handlers already see IsReleased as true; a
    /// second call overwrites the time and fires the event again.
    /// </summary>
    public virtual void Release(DateTimeOffset time)
    {
        _releasedTime = time;
        ItemIsReleasedInternal?.Invoke(this);
    }
}
