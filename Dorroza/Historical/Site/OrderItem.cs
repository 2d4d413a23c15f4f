/*
 * Holds one order line as a mutable data object with no behavior of its own, whose Modifiers nest
 * further OrderItem instances to form a tree.
 */
using System;
using System.Collections.Generic;
namespace Dorroza.Historical.Site;

public class OrderItem
{
    public Guid Id { get; set; }

    public bool ExcludedFromTiming { get; set; }
    public bool Ignored { get; set; }

    /// <summary>
    /// The three Initial times are nullable, so an item may carry none, some or all of them.
    /// </summary>
    public DateTimeOffset? InitialExpectedFinishTime { get; set; }

    public DateTimeOffset? InitialExpectedReleaseTime { get; set; }

    public DateTimeOffset? InitialExpectedStartTime { get; set; }

    public bool IsExpoOnly { get; set; }

    public int? Item { get; set; }

    public string? Guest { get; set; }

    public string Name { get; set; }

    public string? Notes { get; set; }

    public int Position { get; set; }

    public decimal Price { get; set; }

    public int Quantity { get; set; }

    public string? SourceGroupId { get; set; }

    public string? SourceId { get; set; }

    public bool WorkflowMatched { get; set; }

    public string? WorkflowName { get; set; }

    public int? WorkflowNumber { get; set; }

    /// <summary>
    /// Starts as an empty list, so a new item can be iterated without a null check, though the
    /// setter still accepts null.
    /// </summary>
    public List<OrderItem> Modifiers { get; set; } = [];
}
