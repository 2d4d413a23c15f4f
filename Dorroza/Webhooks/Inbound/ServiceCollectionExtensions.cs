using Dorroza.Webhooks.Inbound.Integrators;
using Dorroza.Webhooks.Inbound.Integrators.Olo;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Webhooks.Inbound;

/// <summary>
/// Provides the registration method for inbound webhook parsing.
/// </summary>
public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Registers the webhook parser and the parsers of each integrator.
    /// </summary>
    /// <param name="services">Service collection to register the services with.</param>
    /// <returns>A reference to <paramref name="services"/> once the operation has completed.</returns>
    public static IServiceCollection AddInboundWebhooks(this IServiceCollection services)
    {
        services.AddSingleton<IWebhookParser, WebhookParser>();
        services.AddSingleton<ISignatureBypassValidator, SignatureBypassValidator>();

        services.AddSingleton<IIntegratorParser, OloParser>();
        services.AddSingleton<IOloSignatureVerifier, OloSignatureVerifier>();
        services.AddSingleton<IOloOrderParser, OloOrderParser>();
        services.AddSingleton<IOloOrderTranslator, OloOrderTranslator>();
        services.AddSingleton<IOloCancelledOrderParser, OloCancelledOrderParser>();
        services.AddSingleton<IOloCancelledOrderTranslator, OloCancelledOrderTranslator>();

        return services;
    }
}
