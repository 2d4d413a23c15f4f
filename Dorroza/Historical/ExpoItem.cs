using System;

namespace Dorroza.Historical;
/// <summary>
/// Adds fields specific to Expo
/// </summary>
/// <remarks>This is named 'Item' because the expo is a single item, but it's
/// really a station for an order.  Initially, it was only displaying orders
/// with partial or empty make items, which made it look like an item.</remarks>
public class ExpoItem : StationItem
{
    /// <summary>
    /// Make the associated status at the time of the sync.
    /// </summary>
    public Status MakeStatus { get; set; }

    /// <summary>
    /// The time the make was finished, if it was finished.
    /// </summary>
    public DateTimeOffset? MakeFinishedTime { get; set; }
    /// <summary>
    /// Whether the production is an expo only.
    /// </summary>
    public bool ExpoOnly { get; set; }
}
