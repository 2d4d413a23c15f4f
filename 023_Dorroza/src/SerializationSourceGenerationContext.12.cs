using Dorroza.Webhooks.Inbound.Integrators.Bite;
using Dorroza.Webhooks.Inbound.Integrators.Olo;
using System.Text.Json.Serialization;

namespace Dorroza
{
    [JsonSerializable(typeof(BiteWebhook))]
    [JsonSerializable(typeof(OloOrder))]
    [JsonSourceGenerationOptions(UseStringEnumConverter = true)]
    internal partial class SerializationSourceGenerationContext : JsonSerializerContext
    {
    }
}
