/*
 * Holds one shared JsonSerializerOptions built on web defaults (camelCase names, case-insensitive
 * reading). It omits default-valued properties when writing and takes type metadata from the
 * source-generated prediction context.
 */
using Dorroza.Prediction.Peering;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorroza.Prediction.Server
{
    internal static class JsonSerializerOptionsCache
    {
        #region Fields

        private static readonly JsonSerializerOptions _web = new JsonSerializerOptions(JsonSerializerDefaults.Web)
        {
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingDefault,
            TypeInfoResolver = PredictionSerializationSourceGenerationContext.Default
        };
        #endregion

        #region Properties

        internal static JsonSerializerOptions Web => _web;

        #endregion
    }
}
