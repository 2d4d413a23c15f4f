using System.Text.Json;
using Dorroza.Text.Json;

namespace Dorroza.Webhooks.Inbound.Integrators.Olo;

internal class OloCancelledOrderParser : IOloCancelledOrderParser
{
    private readonly IJsonSerializer _serializer;
    private readonly IOloCancelledOrderTranslator _translator;

    public OloCancelledOrderParser(IJsonSerializer serializer, IOloCancelledOrderTranslator translator)
    {
        _serializer = serializer;
        _translator = translator;
    }

    public OloCancelledOrderParseResult Parse(JsonDocument document)
    {
        OloOrder oloOrder;

        try
        {
            oloOrder = _serializer.Deserialize<OloOrder>(document, JsonSerializerOptionsCache.Web);
        }
        catch (JsonException)
        {
            return new OloCancelledOrderParseResult(false);
        }

        var cancelledOrder = _translator.Translate(oloOrder, out string? site);
        return new OloCancelledOrderParseResult(true, site, cancelledOrder);
    }
}
