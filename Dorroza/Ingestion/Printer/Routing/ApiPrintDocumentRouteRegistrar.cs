using System.Net;
using Dorroza.Communication.Api.Routing;
using Dorroza.Ingestion.Printer.Processing;
using Dorroza.Integrations.Site;
using Dorroza.Printing.Documents;

namespace Dorroza.Ingestion.Printer.Routing;

/// <summary>
/// Registers the API route for submitting print documents.
/// </summary>
internal class ApiPrintDocumentRouteRegistrar : IRouteRegistrar
{
    private readonly IDocumentProcessor _documentProcessor;

    /// <summary>
    /// Creates a new instance of <see cref="ApiPrintDocumentRouteRegistrar"/>.
    /// </summary>
    public ApiPrintDocumentRouteRegistrar(IDocumentProcessor documentProcessor)
    {
        _documentProcessor = documentProcessor;
    }

    /// <inheritdoc />
    public void Register(IRouteMapper mapper)
    {
        // The validator rejects null or line-less documents before the handler runs, so the
        // handler can assume at least one line.
        mapper.MapPost<Document>("documents", ServicePermission.AddOrder, new DocumentValidator(), (document, _, _) =>
        {
            // Queued rather than processed inline, so the response does not wait for order
            // generation and any later failure is not reported to the caller.
            _documentProcessor.Queue(document, clearPhone: true);

            // 204 only confirms the document was accepted into the queue.
            return Task.FromResult(new Response(HttpStatusCode.NoContent));
        });
    }
}
