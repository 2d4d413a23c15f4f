namespace Dorroza.Communication.Server.Clients;

using System.Collections.Generic;
using System.Text.Json.Serialization;

[JsonSourceGenerationOptions(
    UseStringEnumConverter = true)]
[JsonSerializable(typeof(Authentication.Site.AuthenticationInfo))]
[JsonSerializable(typeof(Authentication.Site.AuthenticationResult))]
[JsonSerializable(typeof(Registration.Site.RegisterRequest))]
[JsonSerializable(typeof(Registration.Site.RegisterResult))]
[JsonSerializable(typeof(List<Registration.Site.Registration>))]
[JsonSerializable(typeof(Dorroza.Site.SiteInfo))]
[JsonSerializable(typeof(Activation.Site.ActivationRequest))]
[JsonSerializable(typeof(Activation.CheckActivationStatusRequest))]
[JsonSerializable(typeof(Activation.Site.ActivationResult))]
[JsonSerializable(typeof(Activation.ActivationStatusResult))]
[JsonSerializable(typeof(Notification.Site.AcknowledgeMessage))]
[JsonSerializable(typeof(Communication.Site.StatusMessage))]
internal partial class SerializationSourceGenerationContext : JsonSerializerContext
{
}
