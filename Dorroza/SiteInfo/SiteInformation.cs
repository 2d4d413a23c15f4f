/*
 * Settable data holder for a site's brand, names, time zone and feature flags, with no behavior of
 * its own.
 */
using System;

namespace Dorroza.SiteInfo;
public class SiteInformation
{
    public Guid BrandId { get; set; }
    public Guid SiteId { get; set; }
    public string? BrandName { get; set; }
    public string? SiteGuestFacingName { get; set; }
    public string? SiteName { get; set; }
    public bool GuestExperience { get; set; }
    public bool AutomationEnabled { get; set; }
    public string? TimeZone { get; set; }
}
