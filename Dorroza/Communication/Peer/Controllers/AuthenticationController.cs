/*
 * Serves the peer authentication endpoint behind the Basic scheme. It takes the caller's remote
 * address from the connection and passes it, with the posted info, to the authentication service,
 * then returns the service's result with status 200.
 */
using Dorroza.Communication.Peer.Authentication;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Net;
using RouteAttribute = Microsoft.AspNetCore.Mvc.RouteAttribute;

namespace Dorroza.Communication.Peer.Controllers;

[ApiController]
[Authorize(AuthenticationSchemes = "Basic")]
[Route("[controller]")]
public class AuthenticationController : ControllerBase
{
    private readonly IAuthenticationService _authenticationService;

    public AuthenticationController(IAuthenticationService authenticationService)
    {
        _authenticationService = authenticationService;
    }

    [HttpPost]
    [ProducesResponseType(200)]
    public async Task<ActionResult<AuthenticationResult>> AuthenticateAsync(AuthenticationInfo authenticationInfo)
    {
        // A missing remote address becomes IPAddress.None. An IPv4-mapped IPv6 address is reduced
        // to plain IPv4, so the service receives one form for each IPv4 peer.
        var remoteAddress = ControllerContext.HttpContext.Connection.RemoteIpAddress ?? IPAddress.None;
        var address = remoteAddress.IsIPv4MappedToIPv6 ? remoteAddress.MapToIPv4() : remoteAddress;
        var result = await _authenticationService.AuthenticateAsync(authenticationInfo, address);
        return Ok(result);
    }
}
