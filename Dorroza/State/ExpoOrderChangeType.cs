/*
 * Kinds of change reported for an expo order, from status through printing.
 */
namespace Dorroza.State;

public enum ExpoOrderChangeType
{
    Status,
    ItemStatus,
    ItemMakeStatus,
    Cancel,
    FulfillmentBatch,
    Released,
    Printed,
}
