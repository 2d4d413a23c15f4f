using System.Text.Json;
using Dorroza.Text.Json;

namespace Dorroza.Webhooks.Inbound.Integrators.Olo;

internal class OloOrderParser : IOloOrderParser
{
    private readonly IJsonSerializer _serializer;
    private readonly IOloOrderTranslator _translator;

    public OloOrderParser(IJsonSerializer serializer, IOloOrderTranslator translator)
    {
        _serializer = serializer;
        _translator = translator;
    }

    public OloOrderParseResult Parse(JsonDocument document)
    {
        OloOrder? oloOrder;

        try
        {
            oloOrder = _serializer.Deserialize<OloOrder>(document, JsonSerializerOptionsCache.Web);
        }
        catch (JsonException)
        {
            return new OloOrderParseResult(false);
        }

        var order = _translator.Translate(oloOrder!, out string? site);

        CancelledOrder? cancelledOrder = null;

        if (oloOrder!.IsReplacement && oloOrder.ReplacementDetails != null)
        {
            cancelledOrder = new CancelledOrder
                             {
                                 IntegrationOrderId = oloOrder.ReplacementDetails.OriginalId.ToString()
                             };
        }

        return new OloOrderParseResult(true, site, order, cancelledOrder, oloOrder.IsReplacement);
    }
}
