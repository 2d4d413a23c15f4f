namespace Dorroza.Application.Monitoring;

/// <summary>
/// Runs every registered system check once a minute.
/// </summary>
internal class SystemMonitor(IEnumerable<ISystemCheck> checks, ILogger<SystemMonitor> logger) : ISystemMonitor
{
    internal static readonly TimeSpan Period = TimeSpan.FromMinutes(1);

    private Timer? _timer;

    public void Start() => _timer ??= new Timer(_ => Check(), null, Period, Period);

    public void Stop()
    {
        _timer?.Dispose();
        _timer = null;
    }

    private void Check()
    {
        foreach (var check in checks)
        {
            try
            {
                check.Check(Period);
            }
            catch (Exception exception)
            {
                logger.LogError(exception, "Unexpected error running system check.");
            }
        }
    }
}
