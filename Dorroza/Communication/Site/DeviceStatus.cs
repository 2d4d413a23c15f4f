/*
 * Holds one device's reported connection state, connection time, name, number, network address,
 * software version and platform details; StatusMessage carries arrays of these.
 */
using System;
using System.Net;
using System.Text.Json.Serialization;
using Dorroza.Json;

namespace Dorroza.Communication.Site
{
    public class DeviceStatus
    {
        public ConnectionStatus ConnectionStatus { get; set; }

        /// <summary>
        /// DateTimeOffset keeps the UTC offset, so connection times with different offsets still
        /// compare correctly.
        /// </summary>
        public DateTimeOffset ConnectionTime { get; set; }

        public string Name { get; set; }

        public int Number { get; set; }

        /// <summary>
        /// This can be IPv4 or IPv6
        /// </summary>
        [JsonConverter(typeof(IPAddressJsonConverter))]
        public IPAddress? IPAddress { get; set; }

        public Version? Version { get; set; }

        public string Platform { get; set; }

        public string SystemName { get; set; }
    }
}
