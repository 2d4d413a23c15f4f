namespace Dorroza
{
	[global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteWebhook))]
	[global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrder))]
	[global::System.Text.Json.Serialization.JsonSourceGenerationOptions(UseStringEnumConverter = true)]
	internal partial class SerializationSourceGenerationContext : global::System.Text.Json.Serialization.JsonSerializerContext
	{
	}
}
