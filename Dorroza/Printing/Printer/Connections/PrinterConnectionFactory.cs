/*
 * Creates a new EthernetConnection for each request and gives it the shared socket factory,
 * settings service and logger. Each connection stays subscribed to endpoint changes until it is
 * disposed.
 */
using Dorroza.Settings;
using Dorroza.Settings.Site;
using Dorroza.Sockets;

namespace Dorroza.Printing.Printer.Connections;

internal class PrinterConnectionFactory(ISocketFactory socketFactory, ISettingsService settingsService, ILogger<PrintingService> logger) : IPrinterConnectionFactory
{
    private readonly ILogger<PrintingService> _logger = logger;
    private readonly ISocketFactory _socketFactory = socketFactory;
    private readonly ISettingsService _settingsService = settingsService;

    public IPrinterConnection CreateConnection(IPEndpoint ipEndpoint, int port)
    {
        _logger.LogDebug("Creating ethernet printer connection for {IPAddress}:{Port}", ipEndpoint.IPAddress, port);
        // The connection logs under this factory's PrintingService logger category.
        return new EthernetConnection(ipEndpoint, port, _socketFactory, _settingsService, _logger);
    }
}
