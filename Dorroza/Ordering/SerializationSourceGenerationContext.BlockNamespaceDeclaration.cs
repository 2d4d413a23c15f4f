using Dorroza.State.AdvanceOrders.Site;
using Dorroza.State.Services;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System.Text.Json;

namespace Dorroza.Ordering
{
    [JsonSourceGenerationOptions(UseStringEnumConverter = true)]
    [JsonSerializable(typeof(List<AdvanceOrder>))]
    [JsonSerializable(typeof(AdvanceOrderDetails))]
    [JsonSerializable(typeof(List<AdvanceOrderRequest>))]
    [JsonSerializable(typeof(ReconcileRequest))]
    [JsonSerializable(typeof(ReconcileReply))]
    [JsonSerializable(typeof(NewOrder))]
    internal partial class SerializationSourceGenerationContext : JsonSerializerContext
    {
    }
}
