/*
 * Outcome of loading stored events: success, processing error, or unsupported events.
 */
namespace Dorroza.State.Services.Eventing;

internal enum EventLoadResult
{
    Success,
    Error,
    Unsupported,
}
