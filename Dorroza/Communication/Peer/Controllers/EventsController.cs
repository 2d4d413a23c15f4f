/*
 * Exposes the peer event endpoints: receiving event batches, answering requests for this host's
 * own device events, listing missing events for a caller's business-date summary, and marking
 * events as ignored. Each action unpacks or converts the request and hands it to the event
 * service.
 */
using Dorroza.Application;
using Microsoft.AspNetCore.Authorization;
using Dorroza.Communication.Peer.Eventing;
using Microsoft.AspNetCore.Mvc;
using RouteAttribute = Microsoft.AspNetCore.Mvc.RouteAttribute;

namespace Dorroza.Communication.Peer.Controllers;

[ApiController]
[Authorize]
[Route("[controller]")]
public class EventsController : ControllerBase
{
    private readonly IDeviceHost _deviceHost;
    private readonly IEventService _eventService;

    public EventsController(IEventService eventService, IDeviceHost deviceHost)
    {
        _deviceHost = deviceHost;
        _eventService = eventService;
    }

    [HttpPost]
    [ProducesResponseType(200)]
    public async Task<ActionResult> AddEventsAsync(List<EventInfo> events)
    {
        // Each received EventInfo is converted into an event object before being passed on.
        // Despite its name, the list holds events, not devices.
        var devices = events.Select(i => EventConverter.GetEvent(i)).ToList();
        await _eventService.AddEventsAsync(devices, false);
        return Ok();
    }

    [HttpPost("getDevice")]
    [ProducesResponseType(200)]
    public async Task<ActionResult<List<EventInfo>>> GetDeviceEventsAsync(DeviceEventsRequest request)
    {
        // Only the device this host runs as may be queried here. A request naming any other device
        // number gets a Forbid result rather than an empty list.
        if (request.Device != _deviceHost.Number)
        {
            return Forbid();
        }
        var devices = await _eventService.GetDeviceEventsAsync(request.Device, request.BusinessDate, request.NeededEvents);
        return Ok(devices);
    }

    [HttpPost("getMissing")]
    [ProducesResponseType(200)]
    public async Task<ActionResult<List<EventInfo>>> GetMissingEventsAsync(EventBusinessDateSummary sourceSummary)
    {
        // Only the business date and type list from the caller's summary reach the service.
        // Whatever list the service returns is sent back as is.
        var events = await _eventService.GetMissingEventsAsync(sourceSummary.BusinessDate, sourceSummary.Types);
        return Ok(events);
    }

    [HttpPost("ignore")]
    [ProducesResponseType(200)]
    public async Task<ActionResult> IgnoreEventsAsync(IgnoreEventsRequest request)
    {
        await _eventService.IgnoreEventsAsync(request.BusinessDate, request.Events);
        return Ok();
    }
}
