namespace Dorroza.Webhooks.Inbound.Integrators.Olo;

internal class OloCancelledOrderTranslator : IOloCancelledOrderTranslator
{
    public CancelledOrder Translate(OloOrder oloOrder, out string? site)
    {
        site = oloOrder.StoreNumber;

        return new CancelledOrder
               {
                   IntegrationOrderId = oloOrder.Id.ToString()
               };
    }
}
