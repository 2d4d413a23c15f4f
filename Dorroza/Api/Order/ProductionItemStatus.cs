/*
 * Production item progress states; Backlog is 0 and so the default.
 */
namespace Dorroza.Api.Order;

public enum ProductionItemStatus { Backlog, InProgress, Finished }
