/*
 * Registers the messaging subsystem with the dependency injection container: the messaging client,
 * the coordinating service, the order monitor, persistence, and the text and webhook pipelines.
 * Every service here is a singleton, so each one keeps a single shared state for the application's
 * lifetime.
 */
namespace Dorroza.Messaging;

using Dorroza.Messaging.Client;
using Dorroza.Messaging.Persistence;
using Dorroza.Messaging.Server;
using Dorroza.Messaging.Texts;
using Dorroza.Messaging.Translators;
using Dorroza.Messaging.Webhooks;
using Microsoft.Extensions.DependencyInjection;

public static class ServiceCollectionExtensions {

    public static IServiceCollection AddMessaging(this IServiceCollection services) {
        services.AddMessagingClient();
        services.AddSingleton<IMessagingService, MessagingService>();
        services.AddSingleton<IOrderMonitor, OrderMonitor>();
        services.AddSingleton<IMessagingRepository, MessagingRepository>();
        // Contexts are created per use through a factory, which suits singletons that can't hold a
        // scoped context.
        services.AddDbContextFactory<MessagingDbContext>();
        services.AddSingleton<IOrderTranslator, OrderTranslator>();
        services.AddSingleton<ITextsServiceClient, TextsServiceClient>();
        services.AddSingleton<IWebhooksServiceClient, WebhooksServiceClient>();
        services.AddSingleton<ITextService, TextService>();
        // IMessagingTarget is registered twice. Resolving IEnumerable<IMessagingTarget>, as
        // OrderMonitor does, yields TextTarget and then WebhookTarget, while resolving a single
        // IMessagingTarget yields only WebhookTarget, the last one registered.
        services.AddSingleton<IMessagingTarget, TextTarget>();
        services.AddSingleton<IRequestBuilder, RequestBuilder>();
        services.AddSingleton<IMessageProvider, MessageProvider>();
        services.AddSingleton<IReplaceableProvider, ReplaceableProvider>();
        services.AddSingleton<IWebhookService, WebhookService>();
        services.AddSingleton<IMessagingTarget, WebhookTarget>();
        services.AddSingleton<IApplicationProvider, ApplicationProvider>();
        services.AddSingleton<IJobBuilder, JobBuilder>();
        services.AddSingleton<ISignatureGenerator, SignatureGenerator>();
        services.AddSingleton<IWebhookInvoker, WebhookInvoker>();
        return services;
    }
}
