/*
 * Carries the order being built together with the lookups shared while its new items are created;
 * the primary constructor parameters are exposed unchanged as internal properties.
 */
namespace Dorroza.State.Processing;

using Dorroza.State.Commands;
using System.Collections.Generic;

// internal implementation (not part of public API)
internal class NewItemContext(
    IOrderInternal order, 
    int stateVersion, 
    Dictionary<int, int> stationReroutes, 
    Dictionary<int, List<IMakeItemInternal>> makeItemsByStation, 
    Dictionary<int, IExpoOrderInternal> expoOrderByStation, 
    Dictionary<int, IFulfillmentOrderInternal> fulfillmentOrderByStation, 
    Dictionary<int, OrderAddCommand.Workflow> workflows, 
    IStationIdProvider stationIdProvider)
{
    /// <summary>
    /// Each property returns the captured dictionary instance itself, so additions made through the
    /// context are seen by every holder of the same instance; ExpoOrderStation and
    /// FulfillmentOrderStation expose the by-station dictionaries.
    /// </summary>
    internal Dictionary<int, IExpoOrderInternal> ExpoOrderStation => expoOrderByStation;
    internal Dictionary<int, IFulfillmentOrderInternal> FulfillmentOrderStation => fulfillmentOrderByStation;

    internal Dictionary<int, List<IMakeItemInternal>> MakeItemsByStation => makeItemsByStation;

    internal IOrderInternal Order => order;

    internal int StateVersion => stateVersion;

    internal IStationIdProvider StationIdProvider => stationIdProvider;

    internal Dictionary<int, int> StationReroutes => stationReroutes;
    internal Dictionary<int, OrderAddCommand.Workflow> Workflows => workflows;
}
