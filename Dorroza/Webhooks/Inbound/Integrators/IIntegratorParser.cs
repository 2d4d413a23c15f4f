using System.Text.Json;
using Microsoft.AspNetCore.Http;

namespace Dorroza.Webhooks.Inbound.Integrators;

/// <summary>
/// Verifies and parses the webhooks of one integrator.
/// </summary>
internal interface IIntegratorParser
{
    Integrator Integrator { get; }

    IntegratorParseResult Parse(JsonDocument document, IHeaderDictionary headers, string secret, string path, string payload);
}
