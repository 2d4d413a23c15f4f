using Dorroza.Activation;
using Dorroza.Activation.Site;
using Dorroza.Authentication.Site;
using Dorroza.Communication.Site;
using Dorroza.Notification.Site;
using Dorroza.Registration.Site;
using Dorroza.Site;
using System.Text.Json.Serialization;

namespace Dorroza.Communication.Server.Clients;

/// <summary>
/// Named apart from the other parts' contexts: in one assembly the JSON source generator names its
/// files after the class name alone.
/// </summary>
[JsonSourceGenerationOptions(UseStringEnumConverter = true)]
[JsonSerializable(typeof(AuthenticationInfo))]
[JsonSerializable(typeof(AuthenticationResult))]
[JsonSerializable(typeof(RegisterRequest))]
[JsonSerializable(typeof(RegisterResult))]
[JsonSerializable(typeof(List<Dorroza.Registration.Site.Registration>))]
[JsonSerializable(typeof(Dorroza.Site.SiteInfo))]
[JsonSerializable(typeof(ActivationRequest))]
[JsonSerializable(typeof(CheckActivationStatusRequest))]
[JsonSerializable(typeof(ActivationResult))]
[JsonSerializable(typeof(ActivationStatusResult))]
[JsonSerializable(typeof(AcknowledgeMessage))]
[JsonSerializable(typeof(StatusMessage))]
internal partial class ServerSerializationSourceGenerationContext : JsonSerializerContext;
