using Dorroza.SiteInfo;
using Dorroza.TimeZone;

namespace Dorroza.Application.Monitoring;

/// <summary>
/// Compares the device's time zone with the site's whenever the site information changes. A site
/// without a time zone leaves the status unknown.
/// </summary>
internal class TimeZoneMonitor(
    ISiteInfoService siteInfoService,
    ITimeZoneProvider timeZoneProvider,
    ILogger<TimeZoneMonitor> logger) : ITimeZoneMonitor
{
    private TimeZoneStatus _status;

    public TimeZoneStatus Status => _status;

    public event Action<TimeZoneStatus>? StatusChanged;

    public void Start()
    {
        siteInfoService.SiteInfoChanged += Evaluate;
        Evaluate();
    }

    public void Stop() => siteInfoService.SiteInfoChanged -= Evaluate;

    private void Evaluate()
    {
        var siteTimeZone = siteInfoService.GetSiteInfo()?.TimeZone;
        var deviceTimeZone = timeZoneProvider.GetCurrent().Id;
        var status = string.IsNullOrEmpty(siteTimeZone) ? TimeZoneStatus.Unknown
            : string.Equals(siteTimeZone, deviceTimeZone, StringComparison.OrdinalIgnoreCase) ? TimeZoneStatus.Match
            : TimeZoneStatus.Mismatch;

        if (status == _status)
            return;

        _status = status;
        logger.LogInformation("Time zone status is {Status} (device {Device}, site {Site}).", status, deviceTimeZone, siteTimeZone);
        StatusChanged?.Invoke(status);
    }
}
