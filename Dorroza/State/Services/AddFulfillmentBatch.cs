/*
 * Requests a fulfillment batch by listing expo-item state ids, together with the station setting
 * and the expo order and order state ids.
 */
using System.ComponentModel.DataAnnotations;
using Dorroza.Settings.DataAnnotations;
using Dorroza.State.Services.DataAnnotations;

namespace Dorroza.State.Services;

public class AddFulfillmentBatch
{
    [State(Type = "FulfillmentBatch")]
    public Guid? Id { get; set; }
    [SettingAttribute]
    public int Station { get; set; }
    [State]
    public Guid ExpoOrder { get; set; }
    [State]
    public Guid Order { get; set; }
    /// <summary>
    /// Validation rejects a null list and an empty one.
    /// </summary>
    [Required]
    [MinLength(1)]
    [State(Type = "ExpoItem")]
    public List<Guid> Items { get; set; } = null!;
}
