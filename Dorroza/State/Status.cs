using System.Text.Json.Serialization;

namespace Dorroza.State;

/// <summary>
/// Status of item or aggregation.
/// </summary>
/// <remarks>
/// Represents single character value in the orders and order_item_edit table that aligns with the kitchen_operations.order_item__state_new enum table in the database.
/// </remarks>
public enum Status
{
    /// <summary>
    /// Status is unavailable due to timing.
    /// </summary>
    Pending,

    /// <summary>
    /// Status implies work is occurring.
    /// </summary>
    InProgress,

    /// <summary>
    /// Status is complete.
    /// </summary>
    Finished
}
