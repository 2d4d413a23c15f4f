namespace Dorroza;

/// <summary>
/// Implementation of <see cref="IGCStatics"/> over <see cref="GC"/>.
/// </summary>
internal class GCStatics : IGCStatics
{
    public TimeSpan GetTotalPauseDuration() => GC.GetTotalPauseDuration();
}
