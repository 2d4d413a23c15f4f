using JetBrains.Annotations;
using System.Text.Json.Serialization;
using Dorroza.Webhooks.Inbound.Integrators.Bite;
using Dorroza.Webhooks.Inbound.Integrators.Olo;

namespace Dorroza;

[JsonSerializable(typeof(BiteWebhook))]
[JsonSerializable(typeof(OloOrder))]
[JsonSourceGenerationOptions(UseStringEnumConverter = true)]
[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
internal partial class SerializationSourceGenerationContext : JsonSerializerContext;
