/*
 * Types for fetching device events, which are keyed by a device number and a per-device sequence
 * number. An EventsRequest lists, for each device, the sequence to start from, plus a MaxEvents
 * cap. An EventSummary reports the starting sequence and count for each device, along with the
 * identifiers of ignored events. Two IMessage types carry either one event identifier or one
 * device number.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Dorroza.Notification.Site;

namespace Dorroza.State.Site
{
    public class DeviceEventRequest
    {
        public int Device { get; set; }
        public int FromSequence { get; set; }
        public DeviceEventRequest() { }
        public DeviceEventRequest(int device, int fromSequence)
        {
            Device = device;
            FromSequence = fromSequence;
        }
    }

    public class DeviceEventSummary
    {
        /// <summary>
        /// All three values are get-only, so a summary cannot change after construction.
        /// </summary>
        public DeviceEventSummary(int device, int startingSequence, int count)
        {
            Count = count;
            Device = device;
            StartingSequence = startingSequence;
        }

        public int Count { get; }

        public int Device { get; }

        public int StartingSequence { get; }
    }

    public class Event
    {
        public DateTimeOffset Time { get; set; }
        public int Device { get; set; }
        public int Sequence { get; set; }
        public bool IsIgnored { get; set; }
        public int Version { get; set; }
        public Guid Id { get; set; }
        public string Data { get; set; }

        public Event() { }
    }

    /// <summary>
    /// Device and sequence are set only in the constructor. Equals is not overridden, so two
    /// identifiers with the same numbers still compare unequal by reference.
    /// </summary>
    public class EventIdentifier
    {
        private readonly int _device;
        private readonly int _sequence;

        public EventIdentifier(int device,int sequence)
        {
            _device = device;
            _sequence = sequence;
        }

        public int Device => _device;

        public int Sequence => _sequence;
    }

    public class EventsRequest
    {
        /// <summary>
        /// MinLength(1) is enforced only when DataAnnotations validation runs; constructing or
        /// assigning an empty list is not blocked.
        /// </summary>
        [MinLength(1)]
        public List<DeviceEventRequest> Devices { get; set; }
        /// <summary>
        /// No range attribute, so zero or negative values pass through unchecked.
        /// </summary>
        public int MaxEvents { get; set; }

        public EventsRequest() { }
    }

    public class EventSummary
    {
        public List<DeviceEventSummary> Devices { get; set; }
        public List<EventIdentifier> Ignored { get; set; }
        public EventSummary() { }
    }

    public class IgnoreEventMessage : IMessage
    {
        /// <summary>
        /// The @ prefix lets the reserved word event serve as the parameter name.
        /// </summary>
        public IgnoreEventMessage(EventIdentifier @event)
        {
            Event = @event;
        }

        public EventIdentifier Event { get; }
    }

    public class PurgeLocalStateMessage : IMessage
    {
        public PurgeLocalStateMessage(int device)
        {
            Device = device;
        }

        public int Device { get; }
    }
}
