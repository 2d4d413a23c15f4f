using System.Text.Json;
using System.Text.Json.Serialization;

using Dorroza.Webhooks.Inbound.Integrators.Bite;
using Dorroza.Webhooks.Inbound.Integrators.Olo;

namespace Dorroza
{
    [JsonSourceGenerationOptions(UseStringEnumConverter=true)]
    [JsonSerializable(typeof(BiteWebhook))]
    [JsonSerializable(typeof(OloOrder))]
	internal partial class SerializationSourceGenerationContext : JsonSerializerContext
	{
    }
}
