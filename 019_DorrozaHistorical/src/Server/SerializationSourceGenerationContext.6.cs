namespace Dorroza.Historical.Server;

using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Dorroza.Historical.Site;

[JsonSerializable(typeof(DateTimeOffset?))]
[JsonSerializable(typeof(List<DayPart>))]
[JsonSerializable(typeof(List<Order>))]
[JsonSerializable(typeof(List<OrderItemProduction>))]
[JsonSerializable(typeof(List<OrderProduction>))]
[JsonSerializable(typeof(List<OrderUpdate>))]
[JsonSerializable(typeof(List<ProductionItem>))]
[JsonSourceGenerationOptions(UseStringEnumConverter = true)]
internal partial class SerializationSourceGenerationContext : JsonSerializerContext
{
}
