namespace Dorroza.Historical.Server;

using Dorroza.Historical.Site;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

[JsonSerializable(typeof(List<DayPart>))]
[JsonSerializable(typeof(List<Order>))]
[JsonSerializable(typeof(List<OrderItemProduction>))]
[JsonSerializable(typeof(List<OrderProduction>))]
[JsonSerializable(typeof(List<OrderUpdate>))]
[JsonSerializable(typeof(List<ProductionItem>))]
[JsonSerializable(typeof(DateTimeOffset?))]
[JsonSourceGenerationOptions(UseStringEnumConverter = true)]
internal partial class SerializationSourceGenerationContext : JsonSerializerContext
{
}
