using System.Collections.Generic;
using System.Text.Json.Serialization;
using Dorroza.State.Services;

namespace Dorroza.Ordering
{
    [JsonSourceGenerationOptions(UseStringEnumConverter = true)]
    [JsonSerializable(typeof(List<Dorroza.State.AdvanceOrders.Site.AdvanceOrder>))]
    [JsonSerializable(typeof(Dorroza.State.AdvanceOrders.Site.AdvanceOrderDetails))]
    [JsonSerializable(typeof(List<Dorroza.State.AdvanceOrders.Site.AdvanceOrderRequest>))]
    [JsonSerializable(typeof(Dorroza.State.AdvanceOrders.Site.ReconcileRequest))]
    [JsonSerializable(typeof(Dorroza.State.AdvanceOrders.Site.ReconcileReply))]
    [JsonSerializable(typeof(NewOrder))]
    partial class SerializationSourceGenerationContext : JsonSerializerContext
    {
    }
}
