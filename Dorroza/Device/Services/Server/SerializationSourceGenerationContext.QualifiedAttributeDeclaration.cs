using System.Collections.Generic;
using System.Net.Http;

using Dorroza.Site;
using Dorroza.Integrations.Site;
using Dorroza.Diagnostic.Site;

namespace Dorroza.Device.Services.Server
{
    //--------------------------------------------------
    // App JSON source generation.
    //--------------------------------------------------
    [System.Text.Json.Serialization.JsonSourceGenerationOptions (UseStringEnumConverter = true)]
    [System.Text.Json.Serialization.JsonSerializable (typeof (List<Dorroza.Authentication.Site.Device>))]
    [System.Text.Json.Serialization.JsonSerializable (typeof (Application []))]
    [System.Text.Json.Serialization.JsonSerializable (typeof (List<System.Guid>))]
    [System.Text.Json.Serialization.JsonSerializable (typeof (RecordIdAndUpdated []))]
    [System.Text.Json.Serialization.JsonSerializable (typeof (InitiateUploadResponse))]
    [System.Text.Json.Serialization.JsonSerializable (typeof (InitiateUploadRequest))]
    [System.Text.Json.Serialization.JsonSerializable (typeof (UploadPartRequest))]
    [System.Text.Json.Serialization.JsonSerializable (typeof (MultipartFormDataContent))]
    [System.Text.Json.Serialization.JsonSerializable (typeof (CompleteUploadRequest))]
    [System.Text.Json.Serialization.JsonSerializable (typeof (AbortUploadRequest))]
    [System.Text.Json.Serialization.JsonSerializable (typeof (SiteInfo))]
    internal partial class SerializationSourceGenerationContext : System.Text.Json.Serialization.JsonSerializerContext
    {
    }
}
