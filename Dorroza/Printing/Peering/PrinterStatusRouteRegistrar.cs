/*
 * Exposes a "printerStatuses" peer route that takes no request data and answers with this device's
 * local printer statuses, keyed by int. The status service is resolved from the provider on each
 * call.
 */
using Dorroza.Communication.Peer.Hosting.Sockets.Routing;
using Dorroza.Communication.Peer.Peering;
using Dorroza.Printing.Status;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Printing.Peering;

class PrinterStatusRouteRegistrar : IRouteRegistrar
{
    private readonly IServiceProvider _serviceProvider;

    public PrinterStatusRouteRegistrar(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }

    public void Register(IRouteMapper mapper)
    {
        mapper.Map<NoRequest, Dictionary<int, PrinterStatusDetails>>("printerStatuses", _ => _serviceProvider.GetRequiredService<IPrinterStatusServiceInternal>().GetAllLocalStatuses());
    }
}
