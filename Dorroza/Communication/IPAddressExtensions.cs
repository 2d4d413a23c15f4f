using System.Net;
using System.Net.Sockets;

namespace Dorroza.Communication;

/// <summary>
/// Extensions of <see cref="IPAddress" />.
/// </summary>
public static class IPAddressExtensions
{
    /// <summary>
    /// Returns whether the address is an IPv4 address of a private network (10/8, 172.16/12, 192.168/16).
    /// </summary>
    public static bool IsLocal(this IPAddress address)
    {
        if (address.AddressFamily != AddressFamily.InterNetwork)
            return false;

        var bytes = address.GetAddressBytes();
        return bytes[0] == 10
            || (bytes[0] == 172 && bytes[1] >= 16 && bytes[1] <= 31)
            || (bytes[0] == 192 && bytes[1] == 168);
    }
}
