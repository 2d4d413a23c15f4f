using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace Dorroza.Ordering
{
    [System.Text.Json.Serialization.JsonSourceGenerationOptionsAttribute(UseStringEnumConverter = true)]
    [System.Text.Json.Serialization.JsonSerializable(typeof(System.Collections.Generic.List<global::Dorroza.State.AdvanceOrders.Site.AdvanceOrder>))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderDetails))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(System.Collections.Generic.List<global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderRequest>))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.State.AdvanceOrders.Site.ReconcileRequest))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.State.AdvanceOrders.Site.ReconcileReply))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.State.Services.NewOrder))]
    internal partial class SerializationSourceGenerationContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
    }
}
