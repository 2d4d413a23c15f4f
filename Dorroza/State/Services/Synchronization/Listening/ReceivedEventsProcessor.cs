using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Dorroza.State.Site;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Synchronization.Listening
{
	/// <summary>
	/// Runs one sweep over an ordered batch of received events and returns those that were
	/// processed or given their final attempt, in order.
	/// </summary>
	internal class ReceivedEventsProcessor( List<EventInfo> events, IReceivedEventProcessorFactory eventProcessorFactory, ITimeProvider timeProvider ) : IReceivedEventsProcessor
	{
		private readonly IReceivedEventProcessorFactory _eventProcessorFactory = eventProcessorFactory;
		private readonly List<EventInfo> _events = events;
		private readonly ITimeProvider _timeProvider = timeProvider;


		public async Task<List<EventInfo>> ExecuteAsync( CancellationToken cancellationToken )
		{
			List<EventInfo> processed = new List<EventInfo>();
			HashSet<int> erroredDevices = [];


			// Note: We are expecting the given events to be in a valid sequential order
			//
			int index = 0;
			while ( ( index < _events.Count ) )
			{
				EventInfo @event = _events[ index ];

				// If an event for a device has already errored in this sweep skip all other events for that device.
				//
				int device = @event.Event.Device;
				if ( erroredDevices.Contains( device ) )
				{
					index++;
					continue;
				}

				// Timed-out events are handed over as a final attempt.
				bool timedOut = @event.Timeout < _timeProvider.GetLocalNow();
				// A failed event that has not timed out marks its device as errored without
				// advancing the index, so the next pass skips it; a timed-out event is counted as
				// processed even on failure.
				if ( !await ProcessEventAsync( @event, timedOut, cancellationToken ) && !timedOut )
				{
					erroredDevices.Add( @event.Event.Device );
					continue;
				}

				index++;
				processed.Add( @event );
			}

			return processed;
		}


		private async Task<bool> ProcessEventAsync( EventInfo @event, bool finalAttempt, CancellationToken cancellationToken )
		{
			// Note: This creation should be able to be done asynchronously.
			//
			IReceivedEventProcessor? eventProcessor = _eventProcessorFactory.CreateProcessor( @event.Event, finalAttempt );

			// A result of true means the event has been processed.
			//
			bool success = await eventProcessor.ExecuteAsync( cancellationToken );
			return success;
		}
	}
}
