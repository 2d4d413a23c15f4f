using System.Text.Json.Serialization;

namespace Dorroza;

[JsonSerializable(typeof(Webhooks.Inbound.Integrators.Bite.BiteWebhook))]
[JsonSerializable(typeof(Webhooks.Inbound.Integrators.Olo.OloOrder))]
[JsonSourceGenerationOptions(
    UseStringEnumConverter = true)]
internal partial class SerializationSourceGenerationContext
    : JsonSerializerContext;
