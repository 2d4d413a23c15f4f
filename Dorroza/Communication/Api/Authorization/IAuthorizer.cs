/*
 * Records tokens issued at sign-in against their access key and application, and checks requests
 * against a service permission.
 */
using Dorroza.Communication.Api.Authentication;
using Dorroza.Communication.Api.Http;
using Dorroza.Integrations.Site;

namespace Dorroza.Communication.Api.Authorization
{
    internal interface IAuthorizer
    {
        void Register(string accessKey, Dorroza.Integrations.Site.Application application, AuthToken token);
        AuthorizeResult Authorize(IHttpListenerRequest request, ServicePermission permission);
    }
}
