/*
 * Advance order states; Received is 0 and so the default.
 */
namespace Dorroza.Api.Order;

public enum AdvanceOrderStatus { Received, Queued, Canceled }
