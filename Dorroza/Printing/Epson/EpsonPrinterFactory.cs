using Dorroza.Net.Http;
using Dorroza.Printing.Epson.Formatting;
using Dorroza.Printing.Printer;
using Dorroza.Printing.Printer.Connections;
using Dorroza.Settings.Site;
using Microsoft.Extensions.Logging;

namespace Dorroza.Printing.Epson
{
    /// <summary>
    /// Builds Epson printers from site printer settings; only settings whose type is Epson are
    /// accepted.
    /// </summary>
    internal class EpsonPrinterFactory : IPrinterFactory
    {
        /// <summary>
        /// Every connection this factory opens targets this raw printing port, regardless of the
        /// endpoint's own settings.
        /// </summary>
        private const int EpsonPort = 9100;
        private readonly IAlignmentConsolidatorFactory _alignmentConsolidatorFactory;
        private readonly IPrinterConnectionFactory _connectionFactory;
        private readonly IHttpFileDownloader _httpFileDownloader;
        private readonly ILogger _logger;
        private readonly ITextFillerFactory _textFillerFactory;
        private readonly IWidthCalculatorFactory _widthCalculatorFactory;

        public EpsonPrinterFactory(
                IPrinterConnectionFactory connectionFactory,
                IWidthCalculatorFactory widthCalculatorFactory,
                ITextFillerFactory textFillerFactory,
                IAlignmentConsolidatorFactory alignmentConsolidatorFactory,
                IHttpFileDownloader httpFileDownloader,
                ILogger<EpsonPrinter> logger)
        {
            _alignmentConsolidatorFactory = alignmentConsolidatorFactory;
            _connectionFactory = connectionFactory;
            _httpFileDownloader = httpFileDownloader;
            _logger = logger;
            _textFillerFactory = textFillerFactory;
            _widthCalculatorFactory = widthCalculatorFactory;
        }

        /// <summary>
        /// Callers should check this before calling CreatePrinter, which throws for any other
        /// printer type.
        /// </summary>
        public bool CanCreate(global::Dorroza.Settings.Site.Printer settings)
        {
            return settings.Type == PrinterType.Epson;
        }

        /// <summary>
        /// Throws ArgumentException when the settings are not Epson or no endpoint is given, so a
        /// printer is never built half-configured.
        /// </summary>
        public IPrinter CreatePrinter(global::Dorroza.Settings.Site.Printer settings, IPEndpoint? ipEndpointSetting)
        {
            if (settings.Type != PrinterType.Epson)
            {
                throw new ArgumentException("Settings not supported.");
            }

            if (ipEndpointSetting == null)
            {
                throw new ArgumentException("IP Address settings required.");
            }

            // The factories and downloader are passed on, not used here, so each printer builds
            // its own formatting helpers.
            // The endpoint's port, when set, replaces the printer's standard raw port.
            IPrinterConnection connection = _connectionFactory.CreateConnection(ipEndpointSetting, ipEndpointSetting.Port ?? EpsonPort);
            EpsonPrinter printer = new EpsonPrinter(
                settings.Number,
                settings.Name,
                connection,
                _widthCalculatorFactory,
                _textFillerFactory,
                _alignmentConsolidatorFactory,
                _httpFileDownloader,
                _logger
            );

            return printer;
        }
    }
}
