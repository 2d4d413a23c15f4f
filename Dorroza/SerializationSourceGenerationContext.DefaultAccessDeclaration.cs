using Dorroza.Webhooks.Inbound.Integrators.Bite;
using Dorroza.Webhooks.Inbound.Integrators.Olo;

using System.Text.Json.Serialization;

namespace Dorroza;

[JsonSerializable(typeof(BiteWebhook))]
[JsonSourceGenerationOptions(UseStringEnumConverter = true)]
[JsonSerializable(typeof(OloOrder))]
partial class SerializationSourceGenerationContext : JsonSerializerContext;
