using Dorroza.Webhooks.Inbound.Integrators.Bite;
using Dorroza.Webhooks.Inbound.Integrators.Olo;
using System.Text.Json.Serialization;

namespace Dorroza;

[JsonSourceGenerationOptions(UseStringEnumConverter = true)]
[JsonSerializable(typeof(BiteWebhook))]
[JsonSerializable(typeof(OloOrder))]

internal partial class SerializationSourceGenerationContext : JsonSerializerContext
{
}
