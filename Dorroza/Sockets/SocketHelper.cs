using System.Net;

namespace Dorroza.Sockets;

/// <summary>
/// Gives a socket's end point in IPv4 form, as dual-mode sockets report IPv4 peers as mapped IPv6.
/// </summary>
public static class SocketHelper
{
    public static IPAddress? GetIP4Address(EndPoint? endPoint) =>
        (endPoint as IPEndPoint)?.Address.MapToIPv4();

    public static IPEndPoint GetIP4EndPoint(this EndPoint endPoint)
    {
        var ipEndPoint = (IPEndPoint)endPoint;
        return new IPEndPoint(ipEndPoint.Address.MapToIPv4(), ipEndPoint.Port);
    }
}
