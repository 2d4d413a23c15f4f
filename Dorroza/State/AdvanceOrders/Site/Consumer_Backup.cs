/*
 * Data shapes for advance orders and for reconciling them. An AdvanceOrder pairs an Id with two
 * parts: a Change part (status and two nullable times) and a Static part that inherits all of
 * AdvanceOrderDetails. For reconciliation, a ReconcileRequest carries the current time and the Id
 * and status of each existing order. The ReconcileReply answers with a list of Guids and a list of
 * AdvanceOrderRequest entries, each with an Id and a Full flag. These types hold no logic.
 */
using System;
using System.Collections.Generic;

namespace Dorroza.State.AdvanceOrders.Site
{
    public class AdvanceOrder
    {
        public Guid Id { get; set; }

        /// <summary>
        /// Change and Static have no initializers, so both stay null until assigned.
        /// </summary>
        public AdvanceOrderChange Change { get; set; }

        public AdvanceOrderStatic Static { get; set; }

        public AdvanceOrder() { }
    }

    public class AdvanceOrderChange
    {
        /// <summary>
        /// Both times are nullable, so they are null until a value is assigned.
        /// </summary>
        public DateTimeOffset? CanceledTime { get; set; }

        public DateTimeOffset? QueuedTime { get; set; }

        public AdvanceOrderStatus Status { get; set; }

        public AdvanceOrderChange() { }
    }

    public class AdvanceOrderDetails
    {
        public string Phone { get; set; }

        public string Employee { get; set; }

        public string Table { get; set; }

        public bool SendGuestNotifications { get; set; }

        public string SourceId { get; set; }

        public string SourceChannelId { get; set; }

        public string SourceChannelName { get; set; }

        public string SourceDeviceId { get; set; }

        public string IntegrationOrderId { get; set; }

        /// <summary>
        /// Items has no initializer and stays null unless assigned.
        /// </summary>
        public List<AdvanceOrderItem> Items { get; set; }

        /// <summary>
        /// ExtendedData starts as an empty dictionary, so callers can add entries without a null
        /// check.
        /// </summary>
        public Dictionary<string, string> ExtendedData { get; set; } = new();

        public AdvanceOrderDetails() { }
    }

    public class AdvanceOrderIdentifier
    {
        public Guid Id { get; set; }

        public AdvanceOrderStatus Status { get; set; }

        public AdvanceOrderIdentifier() { }
    }

    public class AdvanceOrderRequest
    {
        public Guid Id { get; set; }
        public bool Full { get; set; }

        public AdvanceOrderRequest() { }
    }

    /// <summary>
    /// Inherits every details field, so a Static part carries the items, source ids and
    /// ExtendedData alongside these four members.
    /// </summary>
    public class AdvanceOrderStatic : AdvanceOrderDetails
    {
        public Guid Application { get; set; }

        public string Name { get; set; }

        public DateTimeOffset ReceivedTime { get; set; }

        public DateTimeOffset RequestedTime { get; set; }

        public AdvanceOrderStatic() { }
    }

    public class ReconcileReply
    {
        public List<Guid> ToPull { get; set; }
        public List<AdvanceOrderRequest> ToPush { get; set; }

        public ReconcileReply() { }
    }

    public class ReconcileRequest
    {
        public DateTimeOffset CurrentTime { get; set; }
        public List<AdvanceOrderIdentifier> Existing { get; set; }

        public ReconcileRequest() { }
    }
}
