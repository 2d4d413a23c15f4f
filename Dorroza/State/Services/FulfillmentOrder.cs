/*
 * Identifies a fulfillment order by state id, together with its order state id and a station
 * setting number.
 */
using Dorroza.Settings.DataAnnotations;
using Dorroza.State.Services.DataAnnotations;

namespace Dorroza.State.Services;

public class FulfillmentOrder
{
    [State(Type = "FulfillmentOrder")]
    public Guid Id { get; set; }
    [SettingAttribute]
    public int Station { get; set; }
    [State]
    public Guid Order { get; set; }
}
