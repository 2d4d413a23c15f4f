/*
 * Registers the document printers and their helpers as singletons. One shared instance of each
 * serves the whole container. In particular, the template cache keeps its dictionary and its
 * settings event subscriptions for the container's lifetime, and every printer resolving
 * IPrintTemplateCache sees the same cached templates.
 */
using Dorroza.Printing.Documents.Failures;
using Dorroza.Printing.Documents.Generation;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Printing.Documents;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddPrintDocuments(this IServiceCollection services) => services
        .AddSingleton<IExpoOrderPrinter, ExpoOrderPrinter>()
        .AddSingleton<IMakeItemPrinter, MakeItemPrinter>()
        .AddSingleton<IFailedOrderPrinter, FailedOrderPrinter>()
        .AddSingleton<IQrCodeDataGenerator, QrCodeDataGenerator>()
        .AddSingleton<IPrintTranslator, PrintTranslator>()
        .AddSingleton<IPrintTemplateCache, PrintTemplateCache>()
        .AddSingleton<IDocumentGeneratorFactory, DocumentGeneratorFactory>()
        .AddSingleton<IParameterReplacerFactory, ParameterReplacerFactory>();
}
