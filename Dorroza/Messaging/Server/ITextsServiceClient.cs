using Dorroza.Messaging.Site;

namespace Dorroza.Messaging.Server;

/// <summary>
/// Client of the server's texts service, which sends texts to guests.
/// </summary>
internal interface ITextsServiceClient
{
    Task SendTextAsync(TextRequest request);
}
