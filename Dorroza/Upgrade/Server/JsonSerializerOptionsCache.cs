/*
 * Holds one shared JsonSerializerOptions built on web defaults, which omits default-valued
 * properties when writing and resolves types through the source-generated upgrade context.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorroza.Upgrade.Server;

internal static class JsonSerializerOptionsCache
{
	private static readonly JsonSerializerOptions _web = new(JsonSerializerDefaults.Web)
	{
		DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingDefault,
		TypeInfoResolver = UpgradeSerializationSourceGenerationContext.Default
	};

	internal static JsonSerializerOptions Web => _web;
}
