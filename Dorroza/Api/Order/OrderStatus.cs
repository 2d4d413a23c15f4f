/*
 * Order states; Received is 0 and so the default value.
 */
namespace Dorroza.Api.Order;

public enum OrderStatus { Received, Started, Finished, Canceled, Ready }
