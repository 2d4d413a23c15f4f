#nullable disable annotations

namespace Dorroza.Ordering;

using global::System.Collections.Generic;
using global::System.Runtime.CompilerServices;
using global::System.Text.Json;
using global::System.Text.Json.Serialization;
using global::System.Text.Json.Serialization.Metadata;
using global::Dorroza.State;
using global::Dorroza.State.AdvanceOrders;
using global::Dorroza.State.AdvanceOrders.Site;
using global::Dorroza.State.Services;

/// <summary>
/// Single source-generated <see cref="JsonSerializerContext"/> for every root type
/// that Dorroza.Ordering serializes.
/// </summary>
[global::System.Text.Json.Serialization.JsonSourceGenerationOptions(UseStringEnumConverter=true)]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(global::System.Collections.Generic.List<global::Dorroza.State.AdvanceOrders.Site.AdvanceOrder>))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderDetails))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(global::System.Collections.Generic.List<global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderRequest>))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.State.AdvanceOrders.Site.ReconcileRequest))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.State.AdvanceOrders.Site.ReconcileReply))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.State.Services.NewOrder))]
internal partial class SerializationSourceGenerationContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
{
}
