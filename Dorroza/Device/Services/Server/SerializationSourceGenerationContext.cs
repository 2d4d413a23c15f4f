namespace Dorroza.Device.Services.Server
{
    using System;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Text.Encodings.Web;
    using System.Text.Json.Serialization;
    using Dorroza.Authentication.Site;
    using Dorroza.Diagnostic.Site;
    using Dorroza.Integrations.Site;
    using Dorroza.Site;

    #pragma warning disable CA1852

    [JsonSerializable(typeof(List<Device>))]
    [JsonSerializable(typeof(Application[]))]
    [JsonSerializable(typeof(List<Guid>))]
    [JsonSerializable(typeof(RecordIdAndUpdated[]))]
    [JsonSerializable(typeof(InitiateUploadResponse))]
    [JsonSerializable(typeof(InitiateUploadRequest))]
    [JsonSerializable(typeof(UploadPartRequest))]
    [JsonSerializable(typeof(MultipartFormDataContent))]
    [JsonSerializable(typeof(CompleteUploadRequest))]
    [JsonSerializable(typeof(AbortUploadRequest))]
    [JsonSerializable(typeof(SiteInfo))]
    [JsonSourceGenerationOptions(UseStringEnumConverter = true)]
    internal partial class SerializationSourceGenerationContext : JsonSerializerContext
    {
    }

    #pragma warning restore CA1852
}
