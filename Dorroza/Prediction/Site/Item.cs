/*
 * Holds an item record as plain settable properties with no logic. Name and SourceId may be null.
 */
using System;

namespace Dorroza.Prediction.Site;

public class Item
{
    public Guid Id { get; set; }
    public string?   Name     { get; set; }
    public string?   SourceId { get; set; }
    public DateTimeOffset Updated  { get; set; }
}
