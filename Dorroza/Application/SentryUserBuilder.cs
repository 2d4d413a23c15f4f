using Dorroza.Communication;
using Dorroza.Settings;
using Dorroza.SiteInfo;

namespace Dorroza.Application;

/// <summary>
/// Builds the error-reporting user that stands for this device: its site and number, its name in
/// the site settings and its local address.
/// </summary>
internal static class SentryUserBuilder
{
    public static SentryUserInfo Build(
        IDeviceHostConfigProperties deviceConfig,
        ICommunicationStatus communicationStatus,
        ISiteInfoService siteInfoService,
        ISettingsService settingsService)
    {
        var siteInfo = siteInfoService.GetSiteInfo();
        var other = new Dictionary<string, string>
        {
            ["Site"] = deviceConfig.Site.ToString(),
            ["Device"] = deviceConfig.Number.ToString(),
            ["SiteName"] = siteInfo?.SiteName ?? string.Empty,
            ["BrandName"] = siteInfo?.BrandName ?? string.Empty,
        };

        return new SentryUserInfo(
            $"{deviceConfig.Site}:{deviceConfig.Number}",
            communicationStatus.LocalIPAddresses.FirstOrDefault(i => i.IsLocal())?.ToString(),
            other,
            settingsService.GetDevice(deviceConfig.Number, true)?.Name);
    }

    internal record SentryUserInfo(string Id, string? IpAddress, IDictionary<string, string> Other, string? Username);
}
