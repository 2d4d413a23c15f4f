/*
 * Bundles a list of event requests with an integer cap on events.
 */
using System.Collections.Generic;
using Dorroza.Logging;
using Dorroza.State.Eventing;
using Dorroza.State.Persistence;
using Dorroza.State.Timing;

namespace Dorroza.State.Services.Peering;

/// <summary>
/// Record equality compares the list by reference, not by its contents.
/// </summary>
internal record GetEventsRequest(List<EventRequest> EventRequests, int MaxEvents);
