using System.Text.Json;
using Microsoft.AspNetCore.Http;

namespace Dorroza.Webhooks.Inbound.Integrators.Olo;

/// <summary>
/// Parses Olo webhooks: checks the signature, then reads the event type header and hands the
/// payload to the order or cancelled order parser.
/// </summary>
internal class OloParser : IIntegratorParser
{
    private readonly ISignatureBypassValidator _bypassValidator;
    private readonly IOloCancelledOrderParser _cancelledOrderParser;
    private readonly IOloOrderParser _orderParser;
    private readonly IOloSignatureVerifier _signatureVerifier;

    public OloParser(IOloSignatureVerifier signatureVerifier, ISignatureBypassValidator bypassValidator, IOloOrderParser orderParser, IOloCancelledOrderParser cancelledOrderParser)
    {
        _bypassValidator = bypassValidator;
        _cancelledOrderParser = cancelledOrderParser;
        _orderParser = orderParser;
        _signatureVerifier = signatureVerifier;
    }

    public Integrator Integrator => Integrator.Olo;

    public IntegratorParseResult Parse(JsonDocument document, IHeaderDictionary headers, string secret, string path, string payload)
    {
        string signature = headers[OloHeader.Signature].ToString();
        if (!_bypassValidator.ShouldBypassValidation(headers, signature)
            && !_signatureVerifier.Verify(payload, headers, secret, path))
            return new IntegratorParseResult(IntegratorParseResultCode.SignatureInvalid);

        string? messageId = headers[OloHeader.MessageId].ToString();

        switch (headers[OloHeader.EventType].ToString())
        {
            case OloEventType.OrderPlaced:
                OloOrderParseResult order = _orderParser.Parse(document);
                return order.Success
                    ? new IntegratorParseResult(IntegratorParseResultCode.Success, messageId, WebhookType.OrderPlaced, order.Site, order.Order, order.CancelledOrder)
                    : new IntegratorParseResult(IntegratorParseResultCode.FormatInvalid, messageId);

            case OloEventType.OrderCancelled:
                OloCancelledOrderParseResult cancelled = _cancelledOrderParser.Parse(document);
                return cancelled.Success
                    ? new IntegratorParseResult(IntegratorParseResultCode.Success, messageId, WebhookType.OrderCancelled, cancelled.Site, cancelledOrder: cancelled.CancelledOrder)
                    : new IntegratorParseResult(IntegratorParseResultCode.FormatInvalid, messageId);

            case OloEventType.Test:
                return new IntegratorParseResult(IntegratorParseResultCode.Success, messageId, WebhookType.Test);

            default:
                return new IntegratorParseResult(IntegratorParseResultCode.TypeInvalid, messageId);
        }
    }
}
