using System.Net;
using Dorroza.Api.Order;
using Dorroza.Communication.Api.Routing;
using Dorroza.Integrations.Site;

namespace Dorroza.Ordering.Api;

/// <summary>
/// Registers the API routes for adding, updating and canceling orders.
/// </summary>
internal class ApiOrderRouteRegistrar(
    IOrderingServiceInternal orderingService,
    IOrderValidator orderValidator,
    IUpdateOrderValidator updateOrderValidator) : IRouteRegistrar
{
    private readonly IOrderingServiceInternal _orderingService = orderingService;
    private readonly IOrderValidator _orderValidator = orderValidator;
    private readonly IUpdateOrderValidator _updateOrderValidator = updateOrderValidator;

    /// <inheritdoc />
    public void Register(IRouteMapper mapper)
    {
        // The validator refuses an order without name, channel or items before the handler runs.
        mapper.MapPost<NewOrderInternal>("orders", ServicePermission.AddOrder, _orderValidator, async (order, application, _) =>
        {
            var id = await _orderingService.AddOrderAsync(order, null, application ?? Guid.Empty, OrderSource.LocalApi);

            // An ignored order is accepted but gets no id.
            return id == null
                ? new Response(HttpStatusCode.NoContent)
                : new Response(HttpStatusCode.Created, id.Value);
        });

        mapper.MapPatch<UpdateOrder>("orders/{id}", ServicePermission.UpdateOrder, _updateOrderValidator, async (update, application, parameters, _) =>
        {
            if (!Guid.TryParse(parameters.GetValueOrDefault("id"), out var id))
                return new Response(HttpStatusCode.NotFound);

            await _orderingService.UpdateOrderAsync(id, update, application ?? Guid.Empty);

            return new Response(HttpStatusCode.NoContent);
        });

        mapper.MapPost("orders/{id}/cancel", ServicePermission.CancelOrder, async (application, parameters, _) =>
        {
            if (!Guid.TryParse(parameters.GetValueOrDefault("id"), out var id))
                return new Response(HttpStatusCode.NotFound);

            var canceled = await _orderingService.CancelOrderAsync(id, application ?? Guid.Empty);

            return new Response(canceled ? HttpStatusCode.NoContent : HttpStatusCode.Conflict);
        });
    }
}
