using System.Text.Json;
using Dorroza.Text.Json;
using Dorroza.Webhooks.Inbound.Integrators;
using Microsoft.AspNetCore.Http;

namespace Dorroza.Webhooks.Inbound;

internal class WebhookParser : IWebhookParser
{
    private readonly IJsonDocumentParser _documentParser;
    private readonly Dictionary<Integrator, IIntegratorParser> _integratorParsers;

    public WebhookParser(IEnumerable<IIntegratorParser> integratorParsers, IJsonDocumentParser documentParser)
    {
        _documentParser = documentParser;
        _integratorParsers = integratorParsers.ToDictionary(x => x.Integrator);
    }

    public ParseRouteResult ParseRoute(string? integratorText, string brandText)
    {
        Guid? brand = Guid.TryParse(brandText, out Guid parsedBrand) && parsedBrand != Guid.Empty
            ? parsedBrand
            : null;

        Integrator? integrator = int.TryParse(integratorText, out _) || !Enum.TryParse(integratorText, true, out Integrator parsedIntegrator)
            ? null
            : parsedIntegrator;

        return new ParseRouteResult(integrator, brand);
    }

    public ParsePayloadResult ParsePayload(string payload, IHeaderDictionary headers, Integrator integrator, string path, string secret)
    {
        if (!ValidateJson(payload, out JsonDocument? document))
            return new ParsePayloadResult(ParsePayloadResultCode.JsonInvalid);

        IIntegratorParser integratorParser = _integratorParsers[integrator];
        IntegratorParseResult result = integratorParser.Parse(document!, headers, secret, path, payload);

        return new ParsePayloadResult(Translate(result.Code), result.Type, result.Site, result.MessageId, result.Order, result.CancelledOrder);
    }

    private static ParsePayloadResultCode Translate(IntegratorParseResultCode code) => code switch
        {
            IntegratorParseResultCode.FormatInvalid => ParsePayloadResultCode.MessageInvalid,
            IntegratorParseResultCode.SignatureInvalid => ParsePayloadResultCode.SignatureInvalid,
            IntegratorParseResultCode.Success => ParsePayloadResultCode.Success,
            IntegratorParseResultCode.TypeInvalid => ParsePayloadResultCode.TypeInvalid,
            _ => throw new NotSupportedException($"IntegratorParseResultCode {code} is not supported.")
        };

    private bool ValidateJson(string payload, out JsonDocument? document)
    {
        if (string.IsNullOrWhiteSpace(payload))
        {
            document = null;
            return false;
        }

        try
        {
            document = _documentParser.Parse(payload);
        }
        catch (Exception)
        {
            document = null;
            return false;
        }

        JsonElement root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            document = null;
            return false;
        }

        if (!root.EnumerateObject().Any())
        {
            document = null;
            return false;
        }

        return true;
    }
}
