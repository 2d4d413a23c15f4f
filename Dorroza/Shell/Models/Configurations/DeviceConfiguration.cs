/*
 * Device settings exposed through the host interface; the byte Number holds only 0 to 255 and is
 * widened to int there.
 */
using Dorroza.Application;

namespace Dorroza.Shell.Models.Configurations
{
    public class DeviceConfiguration : IDeviceHostConfigProperties
    {
        public byte Number { get; set; }

        public Guid SiteId { get; set; }

        int IDeviceHostConfigProperties.Number => Number;

        Guid IDeviceHostConfigProperties.Site => SiteId;
    }
}
