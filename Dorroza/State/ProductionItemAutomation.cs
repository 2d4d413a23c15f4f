
/*
 * Immutable holder for three optional times (release, start and finish), set once in the
 * constructor; each stays null when not supplied.
 */
namespace Dorroza.State;

internal class ProductionItemAutomation : IProductionItemAutomation
{
    private readonly DateTimeOffset? _finishTime;
    private readonly DateTimeOffset? _releaseTime;
    private readonly DateTimeOffset? _startTime;

    public ProductionItemAutomation(DateTimeOffset? releaseTime, DateTimeOffset? startTime, DateTimeOffset? finishTime)
    {
        _finishTime = finishTime;
        _releaseTime = releaseTime;
        _startTime = startTime;
    }

    public DateTimeOffset? FinishTime => _finishTime;

    public DateTimeOffset? ReleaseTime => _releaseTime;

    public DateTimeOffset? StartTime => _startTime;
}
