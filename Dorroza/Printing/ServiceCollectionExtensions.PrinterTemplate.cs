using Dorroza.Printing.Templates.Parsing;
using Dorroza.Printing.Templates.Replaceables;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Printing
{
    /// <summary>
    /// Provides extension methods for <see cref="IServiceCollection"/>.
    /// </summary>
    public static partial class ServiceCollectionExtensions
    {
        /// <summary>
        /// Adds the printer template services to the service collection.
        /// </summary>
        /// <param name="services">
        /// The service collection to add the printer template services to.
        /// </param>
        /// <returns>
        /// The service collection with the printer template services added.
        /// </returns>
        public static IServiceCollection AddPrinterTemplate(this IServiceCollection services)
        {
            // All services are singletons, so each implementation must stay stateless between
            // calls; the parsers hold no per-template state and the factory creates fresh element
            // parsers on each call.
            services.AddSingleton<IPrintTemplateBodyParser, PrintTemplateBodyParser>();
            services.AddSingleton<IXmlProcessor, XmlProcessor>();
            services.AddSingleton<ITemplateBuilder, TemplateBuilder>();
            services.AddSingleton<IElementParserFactory, ElementParserFactory>();
            services.AddSingleton<ITokenProcessor, TokenProcessor>();
            services.AddSingleton<ITextTokenizer, TextTokenizer>();
            services.AddSingleton<IReplaceableRegistry, ReplaceableRegistry>();

            // Returning the same collection lets callers chain further registrations.
            return services;
        }
    }
}
