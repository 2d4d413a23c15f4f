using System;

namespace Dorroza.Historical.Site;
/// <summary>
/// Site specific
/// </summary>
public class OrderUpdate
{
    /// <summary>
    /// The corresponding order id.
    /// </summary>
    public Guid Order { get; set; }

    /// <summary>
    /// A descriptive to identify the table where the order is being consumed.
    /// </summary>
    public string Table { get; set; }

    /// <summary>
    /// The time the order's production data was last modified.
    /// </summary>
    public DateTimeOffset ChangedTime { get; set; }
    /// <summary>
    /// The time the order was syncronized to MongoDB.
    /// </summary>
    public DateTimeOffset SyncTime { get; set; }
}
