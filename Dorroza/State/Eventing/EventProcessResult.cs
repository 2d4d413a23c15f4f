/*
 * Lists the three outcomes that event processing reports: success, duplicate and ignored.
 */
namespace Dorroza.State.Eventing;

public enum EventProcessResult { Success, Duplicate, Ignored }
