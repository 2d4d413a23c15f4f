/*
 * Whether the API listens nowhere, on local host only, or on all addresses.
 */
namespace Dorroza.Communication.Api
{
    public enum ListeningStatus
    {
        None,
        LocalHostOnly,
        AllAddresses
    }
}
