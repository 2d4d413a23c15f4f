using System.Collections.Generic;
using System.Text.Json.Serialization;
using Dorroza.State.AdvanceOrders.Site;
using Dorroza.State.Services;

namespace Dorroza.Ordering;

// Named apart from the other parts' contexts: the JSON source generator names its files after the
// class, so two contexts of one name in one assembly collide.
[JsonSourceGenerationOptions(UseStringEnumConverter = true)]
[JsonSerializable(typeof(List<AdvanceOrder>))]
[JsonSerializable(typeof(AdvanceOrderDetails))]
[JsonSerializable(typeof(List<AdvanceOrderRequest>))]
[JsonSerializable(typeof(ReconcileRequest))]
[JsonSerializable(typeof(ReconcileReply))]
[JsonSerializable(typeof(NewOrder))]
internal partial class OrderingSerializationSourceGenerationContext : JsonSerializerContext;
