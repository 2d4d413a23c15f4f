using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Dorroza.Historical.Site;

namespace Dorroza.Historical.Server;

// Named apart from the other parts' contexts: the JSON source generator names its files after the
// class, so two contexts of one name in one assembly collide.
// This context is used by JSON code generation to support serialization in
// native AOT and trimmed applications.
[JsonSourceGenerationOptions(UseStringEnumConverter = true)]
[JsonSerializable(typeof(DateTimeOffset?))]
[JsonSerializable(typeof(List<DayPart>))]
[JsonSerializable(typeof(List<Order>))]
[JsonSerializable(typeof(List<OrderItemProduction>))]
[JsonSerializable(typeof(List<OrderProduction>))]
[JsonSerializable(typeof(List<OrderUpdate>))]
[JsonSerializable(typeof(List<ProductionItem>))]
partial class HistoricalSerializationSourceGenerationContext : JsonSerializerContext
{
}
