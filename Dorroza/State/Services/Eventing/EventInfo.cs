/*
 * Flat, serializable form of an event, produced by EventConverter and returned from
 * GetEventsAsync. GetIdentifier joins device, sequence and command type, so device 3, sequence 17
 * and type X give "3-17:X".
 */
using System;
using System.Text.Json.Serialization;
using Dorroza.Json;

namespace Dorroza.State.Services.Eventing;

public class EventInfo
{
    [JsonConverter(typeof(RawJsonConverter))]
    public string? CommandData
    {
        get; set;
    }

    public string? CommandType
    {
        get; set;
    }

    public int CommandVersion
    {
        get; set;
    }

    public int Device
    {
        get; set;
    }

    public Guid Id
    {
        get; set;
    }

    public bool IsIgnored
    {
        get; set;
    }

    public int Sequence
    {
        get; set;
    }

    public DateTimeOffset Time
    {
        get; set;
    }

    public int Version
    {
        get; set;
    }

    public string GetIdentifier() => $"{Device}-{Sequence}:{CommandType}";
}
