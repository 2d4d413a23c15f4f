using System;

namespace Dorroza.Historical.Site;
/// <summary>
/// Represents the combination of a make and expo station item
/// The site generates somewhat seperate db records for makes and expos, but they
/// need to visually represented as one station.
/// </summary>
public class ProductionItem  
{
    /// <summary>
    /// The ID of the order the item is for.
    /// </summary>
    public Guid Order { get; set; }
    /// <summary>
    /// The ID of specific item that originated from the order.
    /// </summary>
    public Guid OrderItem { get; set; }
    /// <summary>
    /// The station that the item would be at if there was no look back.
    /// </summary>
    public int? OriginalStationNumber { get; set; }
    /// <summary>
    /// The name of the station that the item would be at if there was no look back.
    /// </summary>
    public string OriginalStationName { get; set; }
    /// <summary>
    /// The quantity of the item at the production step.
    /// </summary>
    public int Quantity { get; set; }
    /// <summary>
    /// Indicates that state of the item at the time of the sync. 
    /// Will not include things like TimedOut that are being phased out.
    /// </summary>
    public Status Status { get; set; }
    /// <summary>
    /// The station number at the time of the sync.
    /// </summary>
    public int StationNumber { get; set; }
    /// <summary>
    /// The station name at the time of the sync.
    /// </summary>
    public string StationName { get; set; }
    /// <summary>
    /// The number of the step within a product recipe at the time of the sync.
    /// </summary>
    public int StepNumber { get; set; }
    /// <summary>
    /// The name of the step within a product recipe at the time of the sync.
    /// </summary>
    public string StepName { get; set; }
    /// <summary>
    /// The time the item was released to be worked on a station.
    /// </summary>
    public DateTimeOffset? ReleasedTime { get; set; }
    /// <summary>
    /// The time the item was completed.
    /// </summary>
    public DateTimeOffset FinishedTime { get; set; }
    /// <summary>
    /// The time the item was canceled.
    /// </summary>
    public DateTimeOffset? CanceledTime { get; set; }
    /// <summary>
    /// The number of seconds it took to process the item.
    /// </summary>
    /// <remarks>The value for Make stations does not subtract time when a step was paused.</remarks>
    public int Duration { get; set; }

    /// <summary>
    /// The time the item was syncronized to MongoDB.
    /// </summary>
    public DateTimeOffset SyncTime { get; set; }

    /// <summary>
    /// The type of production item
    /// </summary>
    public ProductionItemType Type { get; set; }

    //13.0 Props
    /// <summary>
    /// For type Make
    /// </summary>
    public DateTimeOffset? StartedTime { get; set; }
    /// <summary>
    /// For type Make
    /// </summary>
    public DateTimeOffset? RecalledTime { get; set; }


    //Single Station Props
    /// <summary>
    /// For type Expo
    /// </summary>
    public Status? MakeStatus { get; set; }
    /// <summary>
    /// For type Expo
    /// </summary>
    public DateTimeOffset? MakeFinishedTime { get; set; }

    /// <summary>
    /// For type Expo
    /// </summary>
    public bool? ExpoOnly { get; set; }
}
