/*
 * Named IP endpoint of printer or device type; IPAddress is read and written by a custom JSON
 * converter, and Port carries a Range(1, 65535) annotation.
 */
using System.ComponentModel.DataAnnotations;
using System.Net;
using System.Text.Json.Serialization;
using Dorroza.Json;

namespace Dorroza.Settings.Site;

public class IPEndpoint : NamedSetting
{
    public IPAddressType Type { get; set; }

    [JsonConverter(typeof(IPAddressJsonConverter))] public IPAddress IPAddress { get; set; }

    [Range(1, 65535)] public int? Port { get; set; }
}
