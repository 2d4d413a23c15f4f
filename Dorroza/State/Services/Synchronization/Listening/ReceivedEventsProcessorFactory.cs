/*
 * Builds a new ReceivedEventsProcessor for each list of events, handing it the injected
 * single-event processor factory and time provider.
 */
using System.Collections.Generic;

using Dorroza.State.Site;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Synchronization.Listening
{
	internal class ReceivedEventsProcessorFactory( IReceivedEventProcessorFactory eventProcessorFactory, ITimeProvider timeProvider ) : IReceivedEventsProcessorFactory
	{
		private readonly IReceivedEventProcessorFactory _eventProcessorFactory = eventProcessorFactory;
		private readonly ITimeProvider _timeProvider = timeProvider;


		public IReceivedEventsProcessor CreateProcessor( List<EventInfo> events )
		{
			// The list is stored by the processor as given, not copied, so changes to it before
			// execution are seen.
			return new ReceivedEventsProcessor( events, _eventProcessorFactory, _timeProvider );
		}
	}
}
