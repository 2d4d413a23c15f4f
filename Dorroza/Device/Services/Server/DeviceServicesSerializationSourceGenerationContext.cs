using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;

using Dorroza.Diagnostic.Site;
using Dorroza.Site;
using Dorroza.Integrations.Site;

using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Primitives;

namespace Dorroza.Device.Services.Server;

/// <summary>
/// Named apart from the other parts' contexts: in one assembly the JSON source generator names its
/// files after the class name alone.
/// </summary>
[JsonSourceGenerationOptions(UseStringEnumConverter = true)]
[JsonSerializable(typeof(List<Dorroza.Authentication.Site.Device>))]
[JsonSerializable(typeof(Dorroza.Integrations.Site.Application[]))]
[JsonSerializable(typeof(List<Guid>))]
[JsonSerializable(typeof(RecordIdAndUpdated[]))]
[JsonSerializable(typeof(InitiateUploadResponse))]
[JsonSerializable(typeof(InitiateUploadRequest))]
[JsonSerializable(typeof(UploadPartRequest))]
[JsonSerializable(typeof(MultipartFormDataContent))]
[JsonSerializable(typeof(CompleteUploadRequest))]
[JsonSerializable(typeof(AbortUploadRequest))]
[JsonSerializable(typeof(Dorroza.Site.SiteInfo))]
internal partial class DeviceServicesSerializationSourceGenerationContext : JsonSerializerContext
{
	
}
