using System;

namespace Dorroza.Historical.Site;
/// <summary>
/// Site specific
/// </summary>
public class DayPart
{
    /// <summary>
    /// EXCLUSIVE: The end of the day part.
    /// </summary>
    public DateTimeOffset? EndedTime { get; set; }
    /// <summary>
    /// Unique identifier.
    /// </summary>
    public Guid Id { get; set; }
    /// <summary>
    /// A descriptive name.
    /// </summary>
    public string Name { get; set; }
    /// <summary>
    /// A day part number 
    /// </summary>
    public int Number { get; set; }
    /// <summary>
    /// INCLUSIVE: The beginning of the day part.
    /// </summary>
    public DateTimeOffset StartedTime { get; set; }
    /// <summary>
    /// The time the day part was syncronized to MongoDB.
    /// </summary>
    public DateTimeOffset SyncTime { get; set; }
}
