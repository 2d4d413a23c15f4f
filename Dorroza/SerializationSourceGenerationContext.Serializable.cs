using System.Text.Json.Serialization;

namespace Dorroza
{
    [JsonSourceGenerationOptions(UseStringEnumConverter = true)]
    [JsonSerializable(typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteWebhook))]
    [JsonSerializable(typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrder))]
    internal partial class SerializationSourceGenerationContext : JsonSerializerContext
    {
    }
}
