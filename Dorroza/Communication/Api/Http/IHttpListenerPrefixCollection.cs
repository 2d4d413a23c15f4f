/*
 * Accepts the URI prefixes a listener should answer.
 */
namespace Dorroza.Communication.Api.Http
{
    internal interface IHttpListenerPrefixCollection
    {
        void Add(string uriPrefix);
    }
}
