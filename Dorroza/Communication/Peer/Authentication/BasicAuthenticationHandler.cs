using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Authentication;
using Microsoft.Extensions.Options;

namespace Dorroza.Communication.Peer.Authentication;

/// <summary>
/// The older HTTP version's "Basic" scheme handler, declared from Startup, which names it; nothing
/// starts that host, so it has no implementation.
/// </summary>
internal abstract class BasicAuthenticationHandler(
    IOptionsMonitor<AuthenticationSchemeOptions> options,
    ILoggerFactory logger,
    UrlEncoder encoder) : AuthenticationHandler<AuthenticationSchemeOptions>(options, logger, encoder);
