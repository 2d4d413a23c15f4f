/*
 * Registers two peer routes: "printJobs" passes an incoming print job to the internal printing
 * service, and "reroutings" answers with the local list from the printer router. Both services are
 * resolved from the provider on each request, not when the registrar is built.
 */
using Dorroza.Communication.Peer.Hosting.Sockets.Routing;
using Dorroza.Communication.Peer.Peering;
using Dorroza.Printing.Processing;
using Dorroza.Printing.Status;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Printing.Peering;

class PrintJobsRouteRegistrar : IRouteRegistrar
{
    private readonly IServiceProvider _serviceProvider;

    public PrintJobsRouteRegistrar(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }

    public void Register(IRouteMapper mapper)
    {
        mapper.Map<PrintJob>("printJobs", async (printJob, _) => await _serviceProvider.GetRequiredService<IPrintingServiceInternal>().PrintAsync(printJob));
        mapper.Map<NoRequest, List<Rerouting>>("reroutings", _ => _serviceProvider.GetRequiredService<IPrinterRouter>().GetAllReroutes(false));
    }
}
