using System.Text.Json;

namespace Dorroza.Webhooks.Inbound.Integrators.Olo;

internal interface IOloCancelledOrderParser
{
    OloCancelledOrderParseResult Parse(JsonDocument document);
}
