/*
 * Describes a site: its brand, its internal and guest-facing names, two feature flags and its time
 * zone.
 */
using System;

namespace Dorroza.Site
{
    public class SiteInfo
    {
        public Guid BrandId { get; set; }

        public string BrandName { get; set; }

        public string SiteGuestFacingName { get; set; }

        public string SiteName { get; set; }

        public bool GuestExperience { get; set; }

        public bool AutomationEnabled { get; set; }

        /// <summary>
        /// Held as a plain string, so the time zone value is not checked here.
        /// </summary>
        public string TimeZone { get; set; }
    }
}
