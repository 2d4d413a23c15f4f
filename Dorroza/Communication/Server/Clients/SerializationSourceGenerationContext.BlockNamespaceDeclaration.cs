using Dorroza.Activation;
using Dorroza.Activation.Site;
using Dorroza.Authentication.Site;
using Dorroza.Site;
using Dorroza.Communication.Site;
using Dorroza.Notification.Site;
using Dorroza.Registration.Site;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Dorroza.Communication.Server.Clients
{
    [JsonSerializable(typeof(AuthenticationInfo))]
    [JsonSerializable(typeof(AuthenticationResult))]
    [JsonSerializable(typeof(RegisterRequest))]
    [JsonSerializable(typeof(RegisterResult))]
    [JsonSerializable(typeof(List<Dorroza.Registration.Site.Registration>))]
    [JsonSerializable(typeof(SiteInfo))]
    [JsonSerializable(typeof(ActivationRequest))]
    [JsonSerializable(typeof(CheckActivationStatusRequest))]
    [JsonSerializable(typeof(ActivationResult))]
    [JsonSerializable(typeof(ActivationStatusResult))]
    [JsonSerializable(typeof(AcknowledgeMessage))]
    [JsonSerializable(typeof(StatusMessage))]
    [JsonSourceGenerationOptions(UseStringEnumConverter = true)]
    internal partial class SerializationSourceGenerationContext : JsonSerializerContext
    {
    }
}
