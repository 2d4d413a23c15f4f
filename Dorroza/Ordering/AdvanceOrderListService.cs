/*
 * Talks to a remote advance-order endpoint over HTTP. Each public method takes its URL from
 * RemoteAdvanceOrderDefaults and picks the Execute overload that matches its body type. That
 * overload builds the request through the matching CreateRequestMessage and passes it, with a
 * typed JSON reader and a fallback value, to the inherited SendAsync. Reads use GET and return
 * lists, details or a reconcile reply. Archive, accept and complete POST a list of requests and
 * read back a bool. All JSON goes through the source-generated context declared here.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;

using Dorroza.Device.Services;
using Dorroza.State.AdvanceOrders.Device;
using Dorroza.State.AdvanceOrders.Site;
using Dorroza.State.Services;

using Microsoft.Extensions.Logging;

namespace Dorroza.Ordering
{
	[JsonSourceGenerationOptions(UseStringEnumConverter = true)]
	[JsonSerializable(typeof(List<AdvanceOrder>))]
	[JsonSerializable(typeof(AdvanceOrderDetails))]
	[JsonSerializable(typeof(List<AdvanceOrderRequest>))]
	[JsonSerializable(typeof(ReconcileRequest))]
	[JsonSerializable(typeof(ReconcileReply))]
	[JsonSerializable(typeof(NewOrder))]
	partial class SerializationSourceGenerationContext : JsonSerializerContext
	{
	}

	/// <summary>
	/// The HttpClient, logger and options are only passed on to AdvanceOrderService; the defaults
	/// instance supplies every endpoint URL this class calls.
	/// </summary>
	public class AdvanceOrderListService(
		HttpClient client,
		RemoteAdvanceOrderDefaults defaults,
		ILogger<AdvanceOrderListService> logger,
		JsonSerializerOptions? options = null) : AdvanceOrderService(client, logger, options), IAdvanceOrderListService
	{
		/// <summary>
		/// A null request leaves Content null, so the GET reads send no body; otherwise the body is
		/// JSON written with the generated metadata rather than the reflection-based serializer.
		/// </summary>
		static HttpRequestMessage CreateRequestMessage(
			HttpMethod method,
			string url,
			AdvanceOrderRequest? advanceOrderRequest)
		{
			HttpRequestMessage requestMessage = new(method, url)
			{
				Content = advanceOrderRequest == null
					? null
					: JsonContent.Create(advanceOrderRequest, SerializationSourceGenerationContext.Default.AdvanceOrderRequest)
			};
			return requestMessage;
		}

		/// <summary>
		/// Writes the whole list as one JSON array, so an empty list still sends [] rather than no
		/// body.
		/// </summary>
		static HttpRequestMessage CreateRequestMessage(
			HttpMethod method,
			string url,
			List<AdvanceOrderRequest>? advanceOrderRequests)
		{
			HttpRequestMessage requestMessage = new(method, url)
			{
				Content = advanceOrderRequests == null
					? null
					: JsonContent.Create(advanceOrderRequests, SerializationSourceGenerationContext.Default.ListAdvanceOrderRequest)
			};
			return requestMessage;
		}

		/// <summary>
		/// Body for Reconcile, written as a single JSON object.
		/// </summary>
		static HttpRequestMessage CreateRequestMessage(
			HttpMethod method,
			string url,
			ReconcileRequest? reconcileRequest)
		{
			HttpRequestMessage requestMessage = new(method, url)
			{
				Content = reconcileRequest == null
					? null
					: JsonContent.Create(reconcileRequest, SerializationSourceGenerationContext.Default.ReconcileRequest)
			};
			return requestMessage;
		}

		/// <summary>
		/// Because the await sits inside the method, the using disposes the request only after
		/// SendAsync's task completes; recover goes to SendAsync unchanged together with the reader
		/// for T.
		/// </summary>
		async Task<T?> Execute<T>(
			HttpMethod method,
			string url,
			AdvanceOrderRequest? advanceOrderRequest,
			CancellationToken cancellationToken,
			System.Text.Json.Serialization.Metadata.JsonTypeInfo<T> jsonTypeInfo,
			T recover)
		{
			using HttpRequestMessage requestMessage = CreateRequestMessage(method, url, advanceOrderRequest);
			return await SendAsync(requestMessage, jsonTypeInfo, recover, cancellationToken);
		}

		async Task<T?> Execute<T>(
			HttpMethod method,
			string url,
			List<AdvanceOrderRequest>? advanceOrderRequests,
			CancellationToken cancellationToken,
			System.Text.Json.Serialization.Metadata.JsonTypeInfo<T> jsonTypeInfo,
			T recover)
		{
			using HttpRequestMessage requestMessage = CreateRequestMessage(method, url, advanceOrderRequests);
			return await SendAsync(requestMessage, jsonTypeInfo, recover, cancellationToken);
		}

		async Task<T?> Execute<T>(
			HttpMethod method,
			string url,
			ReconcileRequest? reconcileRequest,
			CancellationToken cancellationToken,
			System.Text.Json.Serialization.Metadata.JsonTypeInfo<T> jsonTypeInfo,
			T recover)
		{
			using HttpRequestMessage requestMessage = CreateRequestMessage(method, url, reconcileRequest);
			return await SendAsync(requestMessage, jsonTypeInfo, recover, cancellationToken);
		}

		public Task<List<AdvanceOrder>?> Archived(CancellationToken cancellationToken)
		{
			// The cast selects the single-request overload, since a bare null would match all
			// three Execute overloads and not compile; the empty list is the recover value.
			return Execute(HttpMethod.Get, defaults.ArchivedUri, (AdvanceOrderRequest?)null, cancellationToken, SerializationSourceGenerationContext.Default.ListAdvanceOrder, []);
		}

		public Task<List<AdvanceOrder>?> Received(CancellationToken cancellationToken)
		{
			return Execute(HttpMethod.Get, defaults.ReceivedUri, (AdvanceOrderRequest?)null, cancellationToken, SerializationSourceGenerationContext.Default.ListAdvanceOrder, []);
		}

		public Task<AdvanceOrderDetails?> Details(string id, CancellationToken cancellationToken)
		{
			string url = defaults.DetailsUri;
			// Every "{id}" in the template is replaced by id as given, without URL encoding; for
			// example "details/{id}" with id "A7" becomes "details/A7". A template without the
			// placeholder is used unchanged.
			string replace = url.Replace("{id}", id);
			return Execute(HttpMethod.Get, replace, (AdvanceOrderRequest?)null, cancellationToken, SerializationSourceGenerationContext.Default.AdvanceOrderDetails, new());
		}

		public Task<bool> Archive(List<AdvanceOrderRequest> advanceOrderRequests, CancellationToken cancellationToken)
		{
			// POSTs the list as a JSON array and reads the reply as a JSON bool, with false as the
			// recover value; Accept and Complete below differ only in their URL.
			return Execute(HttpMethod.Post, defaults.ArchiveUri, advanceOrderRequests, cancellationToken, SerializationSourceGenerationContext.Default.Boolean, false);
		}

		public Task<bool> Accept(List<AdvanceOrderRequest> advanceOrderRequests, CancellationToken cancellationToken)
		{
			return Execute(HttpMethod.Post, defaults.AcceptUri, advanceOrderRequests, cancellationToken, SerializationSourceGenerationContext.Default.Boolean, false);
		}

		public Task<bool> Complete(List<AdvanceOrderRequest> advanceOrderRequests, CancellationToken cancellationToken)
		{
			return Execute(HttpMethod.Post, defaults.CompleteUri, advanceOrderRequests, cancellationToken, SerializationSourceGenerationContext.Default.Boolean, false);
		}

		public Task<ReconcileReply?> Reconcile(ReconcileRequest reconcileRequest, CancellationToken cancellationToken)
		{
			// Unlike the list actions, this sends one object and reads a structured reply, with a
			// fresh empty ReconcileReply as the recover value.
			return Execute(HttpMethod.Post, defaults.ReconcileUri, reconcileRequest, cancellationToken, SerializationSourceGenerationContext.Default.ReconcileReply, new());
		}
	}
}
