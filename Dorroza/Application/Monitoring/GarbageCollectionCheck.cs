namespace Dorroza.Application.Monitoring;

/// <summary>
/// Warns when garbage collection paused the process for more than a tenth of the period.
/// </summary>
internal class GarbageCollectionCheck(IGCStatics gcStatics, ILogger<GarbageCollectionCheck> logger) : ISystemCheck
{
    private TimeSpan _lastPauseDuration = gcStatics.GetTotalPauseDuration();

    public void Check(TimeSpan period)
    {
        var total = gcStatics.GetTotalPauseDuration();
        var paused = total - _lastPauseDuration;
        _lastPauseDuration = total;
        if (paused > period / 10)
            logger.LogWarning("Garbage collection paused the process for {Paused} in the last {Period}.", paused, period);
    }
}
