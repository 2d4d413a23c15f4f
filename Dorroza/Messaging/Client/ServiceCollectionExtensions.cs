/*
 * Registers the message builder, the parser and the placeholder name registry as singletons, so
 * the parser receives the single registry instance through its constructor.
 */
using Dorroza.Messaging.Replaceables;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Messaging.Client;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddMessagingClient(this IServiceCollection services)
    {
        services.AddSingleton<ITextMessageBuilder, TextMessageBuilder>();
        services.AddSingleton<ITextMessageParser, TextMessageParser>();
        services.AddSingleton<IReplaceableRegistry, ReplaceableRegistry>();
        return services;
    }
}
