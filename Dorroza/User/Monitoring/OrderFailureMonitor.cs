/*
 * Listens for failed ingestions and for new orders that were not accepted, sends each failing
 * order to the failed-order printer, then raises ErrorProcessed so listeners can react. Initialize
 * attaches both handlers and Terminate detaches them. Calling Initialize twice without Terminate
 * attaches each handler twice, so one failure is printed twice.
 */
using Dorroza.Ingestion;
using Dorroza.Ingestion.Printer;
using Dorroza.Ordering;
using Dorroza.Printing.Documents.Failures;
using Dorroza.State.Services;
using Microsoft.Extensions.Logging;

namespace Dorroza.User.Monitoring;

internal class OrderFailureMonitor : IOrderFailureMonitor
{
    private readonly IIngestionService _ingestionService;
    private readonly IOrderingService _orderingService;
    private readonly IFailedOrderPrinter _failedOrderPrinter;
    private readonly ILogger<OrderFailureMonitor> _logger;

    public OrderFailureMonitor(IIngestionService ingestionService, IOrderingService orderingService, IFailedOrderPrinter failedOrderPrinter, ILogger<OrderFailureMonitor> logger)
    {
        _ingestionService = ingestionService;
        _orderingService = orderingService;
        _failedOrderPrinter = failedOrderPrinter;
        _logger = logger;
    }

    public event Action? ErrorProcessed;

    public void Initialize()
    {
        _logger.LogInformation("Initializing OrderFailureMonitor");

        _ingestionService.IngestionFailed += IngestionService_IngestionFailed;
        _orderingService.OrderAcceptanceFailed += OrderingService_OrderAcceptanceFailed;
    }

    public void Terminate()
    {
        _logger.LogInformation("Terminating OrderFailureMonitor");

        _ingestionService.IngestionFailed -= IngestionService_IngestionFailed;
        _orderingService.OrderAcceptanceFailed -= OrderingService_OrderAcceptanceFailed;
    }

    private void IngestionService_IngestionFailed(IIngestionFailure failure)
    {
        // The cast expects every ingestion failure to be a PrinterIngestionFailure; any other kind
        // throws InvalidCastException here.
        PrinterIngestionFailure printerIngestionFailure = (PrinterIngestionFailure)failure;

        // PrintAsync is not awaited, so ErrorProcessed can fire before printing has finished.
        _failedOrderPrinter.PrintAsync(printerIngestionFailure.Document);
        ErrorProcessed?.Invoke();
    }

    private void OrderingService_OrderAcceptanceFailed(NewOrder newOrder)
    {
        // As above, the print is not awaited before the event is raised.
        _failedOrderPrinter.PrintAsync(newOrder);
        ErrorProcessed?.Invoke();
    }


}
