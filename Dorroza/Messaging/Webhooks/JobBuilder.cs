/*
 * Turns one event into one signed webhook job for each subscribed application. For each
 * application, Build calls the caller's data callback and serializes its result. It then wraps
 * that string in a versioned envelope that shares the job's id and time, and serializes the
 * envelope. Finally it signs the envelope text with that application's own secret. The signed text
 * is what the job stores as Data, so the signature covers the exact text that is later posted or
 * handed to the service.
 */
using System.Net.Mime;
using System.Text.Json;
using System.Text.Json.Serialization;
using Dorroza.Api.Order.Events;
using Dorroza.Text.Json;
using Dorroza.Webhooks;

namespace Dorroza.Messaging.Webhooks;

// Inside the namespace, so that Application names the integration application, not the
// Dorroza.Application namespace.
using Dorroza.Integrations.Site;

internal class JobBuilder(IJsonSerializer jsonSerializer, ISignatureGenerator signatureGenerator) : IJobBuilder
{
    internal static readonly decimal Version = 1.0m;

    private readonly IJsonSerializer _jsonSerializer = jsonSerializer;
    /// <summary>
    /// Event and envelope serialization share these options: enums are written as their names, null
    /// properties are dropped and property names are camelCase.
    /// </summary>
    private readonly JsonSerializerOptions _jsonSerializerOptions = new()
    {
        Converters = { new JsonStringEnumConverter() },
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase
    };

    private readonly ISignatureGenerator _signatureGenerator = signatureGenerator;

    public WebhookJob[] Build<T>(
        Application[] applications,
        DateTimeOffset time,
        int expiryMinutes,
        IMessagingOrder order,
        string siteName,
        EventType type,
        WebhookTrigger trigger,
        Func<Application, T> dataFunc
    )
    {
        // All jobs from one call share the created time and the expiry. For example, a time of
        // 12:00 with expiryMinutes 5 gives 12:05 for every job.
        var expiry = time.AddMinutes(expiryMinutes);
        var result = new WebhookJob[applications.Length];
        var i = 0;
        foreach (var application in applications)
        {
            // Each application gets a fresh id, which serves as both the envelope id and the job
            // id.
            var id = Guid.NewGuid();
            // The callback runs once for each application, so its payload can differ by
            // application settings.
            var eventData = BuildEventData(() => dataFunc.Invoke(application));
            var eventEnvelopeData = BuildEnvelopeData(id, time, type, eventData);
            // The signature is computed over the final envelope string, so any later change to
            // Data would no longer match it.
            var signature = _signatureGenerator.Generate(eventEnvelopeData, application.WebhookSecret);

            // order may be null in Build, and the job then has no order id or name. IsLocal comes
            // from the application's delivery mode.
            result[i++] = new WebhookJob
            {
                Application = application.Id,
                ApplicationName = application.Name,
                Created = time,
                Data = eventEnvelopeData,
                Expiry = expiry,
                Headers = [new KeyValuePair<string, string>("Dorroza-Signature", signature)],
                Id = id,
                IsLocal = application.WebhookDeliveryMode == WebhookDeliveryMode.Local,
                Order = order?.Id,
                OrderName = order?.Name,
                SiteName = siteName,
                Trigger = trigger,
                Url = application.WebhookUrl
            };
        }
        return result;
    }

    private string BuildEnvelopeData(Guid id, DateTimeOffset time, EventType type, string eventData)
    {
        // Envelop the event data in an event envelope
        var envelope = new EventEnvelope
        {
            Data = eventData,
            Id = id,
            Time = time,
            Type = type,
            Version = Version
        };
        return _jsonSerializer.Serialize(envelope, _jsonSerializerOptions);
    }

    private string BuildEventData<T>(Func<T> dataFunc)
    {
        var data = dataFunc.Invoke();

        // Serialize the data
        return _jsonSerializer.Serialize(data, _jsonSerializerOptions);
    }
}
