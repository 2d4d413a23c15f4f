/*
 * Declares the advance-order operations and gives a base implementation that makes no network
 * calls. Every method returns an already-completed task with a fixed value and ignores its
 * arguments and cancellation token. The HttpClient, logger and options are only passed to
 * NetworkService, whose SendAsync the derived AdvanceOrderListService uses to send real requests.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

using Dorroza.Device.Services;
using Dorroza.State.AdvanceOrders.Device;
using Dorroza.State.AdvanceOrders.Site;
using Dorroza.State.Services;

using Microsoft.Extensions.Logging;

namespace Dorroza.Ordering
{
	/// <summary>
	/// The reads and Reconcile return nullable results, while the three list actions return plain
	/// bools, so only the former need a null check.
	/// </summary>
	public interface IAdvanceOrderService
	{
		public Task<List<AdvanceOrder>?> Archived(CancellationToken cancellationToken);
		public Task<List<AdvanceOrder>?> Received(CancellationToken cancellationToken);

		public Task<AdvanceOrderDetails?> Details(string id, CancellationToken cancellationToken);

		public Task<bool> Archive(List<AdvanceOrderRequest> advanceOrderRequests, CancellationToken cancellationToken);
		public Task<bool> Accept(List<AdvanceOrderRequest> advanceOrderRequests, CancellationToken cancellationToken);
		public Task<bool> Complete(List<AdvanceOrderRequest> advanceOrderRequests, CancellationToken cancellationToken);

		public Task<ReconcileReply?> Reconcile(ReconcileRequest reconcileRequest, CancellationToken cancellationToken);
	}

	public class AdvanceOrderService(
		HttpClient client,
		ILogger<AdvanceOrderService> logger,
		JsonSerializerOptions? options = null) : NetworkService(client, logger, options), IAdvanceOrderService
	{
		public Task<List<AdvanceOrder>?> Archived(CancellationToken cancellationToken)
		{
			// Returns null, whereas Received below returns an empty list, so callers that tell
			// null from empty see different results from the two reads.
			return Task.FromResult<List<AdvanceOrder>?>(null);
		}

		public Task<List<AdvanceOrder>?> Received(CancellationToken cancellationToken)
		{
			return Task.FromResult<List<AdvanceOrder>?>([]);
		}

		public Task<AdvanceOrderDetails?> Details(string id, CancellationToken cancellationToken)
		{
			// A fresh, empty details object on each call, never null.
			AdvanceOrderDetails advanceOrderDetails = new();

			return Task.FromResult<AdvanceOrderDetails?>(advanceOrderDetails);
		}

		public Task<bool> Archive(List<AdvanceOrderRequest> advanceOrderRequests, CancellationToken cancellationToken)
		{
			// False for every input, including an empty list; Accept and Complete behave the same.
			return Task.FromResult(false);
		}

		public Task<bool> Accept(List<AdvanceOrderRequest> advanceOrderRequests, CancellationToken cancellationToken)
		{
			return Task.FromResult(false);
		}

		public Task<bool> Complete(List<AdvanceOrderRequest> advanceOrderRequests, CancellationToken cancellationToken)
		{
			return Task.FromResult(false);
		}

		public Task<ReconcileReply?> Reconcile(ReconcileRequest reconcileRequest, CancellationToken cancellationToken)
		{
			// Null rather than an empty reply, so callers must handle a missing result.
			return Task.FromResult<ReconcileReply?>(null);
		}
	}
}
