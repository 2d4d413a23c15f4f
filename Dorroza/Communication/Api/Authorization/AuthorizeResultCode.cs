/*
 * Outcomes of authorizing a request: allowed, no session, or missing permission.
 */
namespace Dorroza.Communication.Api.Authorization
{
    internal enum AuthorizeResultCode
    { 
        Success,
        NoSession,
        NoPermission        
    }
}
