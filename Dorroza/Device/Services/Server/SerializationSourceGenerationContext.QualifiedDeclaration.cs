using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json.Serialization;

namespace Dorroza.Device.Services.Server;

[JsonSourceGenerationOptions(UseStringEnumConverter = true)] // This instructs the source generator to generate source for the specified types.
[JsonSerializable(typeof(List<Authentication.Site.Device>))]
[JsonSerializable(typeof(Integrations.Site.Application[]))]
[JsonSerializable(typeof(List<Guid>))]
[JsonSerializable(typeof(RecordIdAndUpdated[]))]
[JsonSerializable(typeof(Diagnostic.Site.InitiateUploadResponse))]
[JsonSerializable(typeof(Diagnostic.Site.InitiateUploadRequest))]
[JsonSerializable(typeof(Diagnostic.Site.UploadPartRequest))]
[JsonSerializable(typeof(MultipartFormDataContent))]
[JsonSerializable(typeof(Diagnostic.Site.CompleteUploadRequest))]
[JsonSerializable(typeof(Diagnostic.Site.AbortUploadRequest))]
[JsonSerializable(typeof(Site.SiteInfo))]
internal partial class SerializationSourceGenerationContext : JsonSerializerContext { }
