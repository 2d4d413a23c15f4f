/*
 * Wraps a server connection created with AuthorizationType.None to add, fetch, summarise and
 * ignore events, passing each request object through the shared web JSON options. The connection
 * is built once in the constructor and reused by every call. Only GetEventsAsync logs: it writes a
 * debug line naming the requested devices before the round trip and, when the reply is not null, a
 * second line summarising the received events per device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

using Dorroza.Communication.Server.Connection;
using Dorroza.State.Site;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Server
{
	// Handlers for
	//	- Getting the next set of events

	internal class EventsServiceClient : IEventsServiceClient
	{
		private const string ServiceName = "events";
		private readonly IServerConnection _connection;
		private readonly ILogger _logger;


		public EventsServiceClient( IServerConnectionFactory connectionFactory, ILogger<EventsServiceClient> logger )
		{
			_connection = connectionFactory.CreateConnection( AuthorizationType.None );
			_logger = logger;
		}


		public async Task<bool> AddEventsAsync( List<Event> events, CancellationToken cancellationToken )
		{
			string requestString = $"events/";
			bool result = await _connection.MakeRequestAsync<List<Event>, bool>( requestString, events, JsonSerializerOptionsCache.Web, cancellationToken );

			return result;
		}


		public async Task<List<Event>> GetEventsAsync( List<DeviceEventRequest> devices, int maxEvents, CancellationToken cancellationToken )
		{
			// Logged before the call, so the request is recorded even if the call throws or is
			// cancelled.
			LogRequesting( devices );

			EventsRequest eventsRequest = new()
								    {
									Devices   = devices,
									MaxEvents = maxEvents,
								    };
			string        path        = $"events/getEvents";
			List<Event>   events      = await _connection.MakeRequestAsync<EventsRequest, List<Event>>( path, eventsRequest, JsonSerializerOptionsCache.Web, cancellationToken );

			// A null reply skips only the logging and is still returned to the caller as null.
			if ( events != null )
			{
				LogReceived( events );
			}

			return events;
		}


		public async Task<EventSummary> GetSummaryAsync( int version, CancellationToken cancellationToken )
		{
			// The version goes into the query string as plain integer text, so version 3 gives
			// "events/getSummary?version=3".
			string        @string = $"{ServiceName}/getSummary?version={version}";
			EventSummary? result  = await _connection.MakeRequestAsync<EventSummary>( @string, JsonSerializerOptionsCache.Web, cancellationToken );
			return result;
		}


		public async Task IgnoreEventsAsync( List<EventIdentifier> events, CancellationToken cancellationToken )
		{
			string path = $"events/ignore";
			await _connection.MakeRequestAsync<List<EventIdentifier>>( path, events, JsonSerializerOptionsCache.Web, cancellationToken );
		}


		private void LogReceived( List<Event> events )
		{
			// Surely a better way to do this.
			//
			StringBuilder log = new StringBuilder();

			log.Append( "Received event" );
			if ( events.Count != 1 )
			{
				log.Append( "s" );
			}
			log.Append( " " );

			// Grouping by device, sorting each group by sequence and ordering the groups by device
			// keeps the log the same whatever order the server sent.
			IOrderedEnumerable<(int Device, Event[] Events)> groups = events
				.GroupBy(
					i => i.Device,
					( k, e ) => ( Device: k, Events: e.OrderBy( i => i.Sequence ).ToArray() ) )
				.OrderBy( i => i.Device );


			bool first = true;
			// Example: device 2 with sequences 7, 5, 6 and device 1 with sequence 3 log "Received
			// events 1:3, 2:5-7 from server."; only the first and last sequence are printed, so
			// gaps inside a range do not show.
			foreach ( (int Device, Event[] Events) in groups )
			{
				if ( first )
				{
					first = false;
				}
				else
				{
					log.Append( ", " );
				}

				if ( Events.Length == 1 )
				{
					log.Append( $"{Device}:{Events[ 0 ].Sequence}" );
				}
				else
				{
					log.Append( $"{Device}:{Events[ 0 ].Sequence}-{Events[ ^1 ].Sequence}" );
				}
			}
			log.Append( " from server." );

			_logger.LogDebug( log.ToString() );
		}


		private void LogRequesting( List<DeviceEventRequest> devices )
		{
			StringBuilder log = new StringBuilder();

			log.Append( "Requesting event" );
			if ( devices.Count != 1 )
			{
				log.Append( 's' );
			}
			log.Append( ' ' );

			bool first = true;
			foreach ( DeviceEventRequest device in devices )
			{
				if ( first )
				{
					first = false;
				}
				else
				{
					log.Append( ", " );
				}

				// Only the starting sequence is known, so each entry prints like "4:10-?"; an
				// empty list still says "events", because 0 is not 1.
				log.Append( $"{device.Device}:{device.FromSequence}-?" );
			}
			log.Append( " from server." );

			_logger.LogDebug( log.ToString() );
		}
	}
}
