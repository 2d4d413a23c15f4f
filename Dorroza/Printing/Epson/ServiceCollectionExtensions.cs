using Dorroza.Printing.Epson.Formatting;
using Dorroza.Printing.Printer;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Printing.Epson
{
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// All services are singletons, so the factories must hold no per-print state; per-line
        /// objects are created on each call.
        /// </summary>
        public static IServiceCollection AddEpsonPrinting(this IServiceCollection services)
        {
            services.AddSingleton<IPrinterFactory, EpsonPrinterFactory>();
            services.AddSingleton<IAlignmentConsolidatorFactory, AlignmentConsolidatorFactory>();
            services.AddSingleton<IWidthCalculatorFactory, WidthCalculatorFactory>();
            services.AddSingleton<ITextFillerFactory, TextFillerFactory>();
            
            return services;
        }
    }
}
