using System.Text.Json;

namespace Dorroza.Webhooks.Inbound.Integrators.Olo;

internal interface IOloOrderParser
{
    OloOrderParseResult Parse(JsonDocument document);
}
