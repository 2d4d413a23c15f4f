using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Dorroza.Historical.Site;
using Dorroza.Shared;

namespace Dorroza.Historical.Server
{
	[JsonSourceGenerationOptions(UseStringEnumConverter = true)]
	[JsonSerializable(typeof(DayPart))]
	[JsonSerializable(typeof(List<DayPart>))]
	[JsonSerializable(typeof(Order))]
	[JsonSerializable(typeof(List<Order>))]
	[JsonSerializable(typeof(OrderItem))]
	[JsonSerializable(typeof(List<OrderItem>))]
	[JsonSerializable(typeof(OrderItemProduction))]
	[JsonSerializable(typeof(List<OrderItemProduction>))]
	[JsonSerializable(typeof(OrderProduction))]
	[JsonSerializable(typeof(List<OrderProduction>))]
	[JsonSerializable(typeof(OrderUpdate))]
	[JsonSerializable(typeof(List<OrderUpdate>))]
	[JsonSerializable(typeof(ProductionItem))]
	[JsonSerializable(typeof(List<ProductionItem>))]
	[JsonSerializable(typeof(ProductionItemType))]
	[JsonSerializable(typeof(DateTimeOffset?))]
	[JsonSerializable(typeof(Dictionary<string, string>))]
	[JsonSerializable(typeof(Guid))]
	[JsonSerializable(typeof(Guid?))]
	[JsonSerializable(typeof(int))]
	[JsonSerializable(typeof(int?))]
	[JsonSerializable(typeof(Status))]
	[JsonSerializable(typeof(Status?))]
	[JsonSerializable(typeof(string))]
	[JsonSerializable(typeof(TimeSpan))]
	[JsonSerializable(typeof(TimeSpan?))]
	[JsonSerializable(typeof(bool))]
	[JsonSerializable(typeof(bool?))]
	[JsonSerializable(typeof(decimal))]
	internal partial class SerializationSourceGenerationContext : JsonSerializerContext
	{
	}
}
