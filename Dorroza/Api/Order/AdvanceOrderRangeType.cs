/*
 * Names which timestamp a range applies to: received, requested or updated.
 */
namespace Dorroza.Api.Order;

public enum AdvanceOrderRangeType { Received, Requested, Updated }
