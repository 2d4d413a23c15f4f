/*
 * Kinds of change that an expo item's Changed event can report.
 */
namespace Dorroza.State;

public enum ExpoItemChangeType
{
    Canceled,
    FulfillmentBatchChanged,
    LastMakeItemStarted,
    MakeStatusChanged,
    StatusChanged,
    ReviewStatusChanged,
}
