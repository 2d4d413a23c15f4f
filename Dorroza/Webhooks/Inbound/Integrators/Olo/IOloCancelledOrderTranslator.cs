namespace Dorroza.Webhooks.Inbound.Integrators.Olo;

internal interface IOloCancelledOrderTranslator
{
    /// <summary>
    /// Besides the cancellation, hands back the site the order belongs to through the out parameter.
    /// </summary>
    CancelledOrder Translate(OloOrder oloOrder, out string? site);
}
