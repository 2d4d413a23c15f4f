/*
 * Supplies the device's MAC address and the entry assembly's version, each computed on first read
 * and then cached in its field.
 */
using Dorroza.Application;
using System.Net.NetworkInformation;
using System.Reflection;

namespace Dorroza.Shell.Models.Configurations
{
    internal class DeviceHostRuntimeProperties : IDeviceHostRuntimeProperties
    {
        string _macAddress = null!;
        Version _version = null!;

        public string MacAddress => _macAddress ??= GetMacAddress();
        public Version Version => _version ??= Assembly.GetEntryAssembly()!.GetName().Version!;

        /// <summary>
        /// Picks the first non-loopback interface that is up; if none is up, it takes the fastest
        /// non-loopback one whatever its status; with no non-loopback interface it returns Unknown.
        /// PhysicalAddress.ToString gives hex digits with no separators.
        /// </summary>
        static string GetMacAddress()
        {
            var validInterfaces = NetworkInterface.GetAllNetworkInterfaces().Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback);

            foreach (var nic in validInterfaces.Where(n => n.OperationalStatus == OperationalStatus.Up))
                return nic.GetPhysicalAddress().ToString();

            foreach (var nic in validInterfaces.OrderByDescending(ni => ni.Speed))
                return nic.GetPhysicalAddress().ToString();

            return "Unknown";
        }
    }
}
