using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using Dorroza.Historical.Site;

namespace Dorroza.Historical.Server;

[JsonSourceGenerationOptions(UseStringEnumConverter = true)]
[JsonSerializable(typeof(List<Site.Order>))]
[JsonSerializable(typeof(List<Site.OrderItemProduction>))]
[JsonSerializable(typeof(List<Site.OrderUpdate>))]
[JsonSerializable(typeof(List<Site.DayPart>))]
[JsonSerializable(typeof(List<Site.OrderProduction>))]
[JsonSerializable(typeof(List<Site.ProductionItem>))]
[JsonSerializable(typeof(DateTimeOffset?))]
internal partial class SerializationSourceGenerationContext : JsonSerializerContext
{
}
