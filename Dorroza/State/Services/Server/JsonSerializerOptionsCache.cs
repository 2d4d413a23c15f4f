/*
 * Holds one shared JsonSerializerOptions with web defaults, which leaves default-valued properties
 * out when writing and takes type metadata from the source-generated state context.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorroza.State.Services.Server
{
	internal static class JsonSerializerOptionsCache
	{
		private static readonly JsonSerializerOptions _web = new JsonSerializerOptions( JsonSerializerDefaults.Web )
		{
			DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingDefault,
			TypeInfoResolver = StateSerializationSourceGenerationContext.Default
		};

		internal static JsonSerializerOptions Web => _web;
	}
}
