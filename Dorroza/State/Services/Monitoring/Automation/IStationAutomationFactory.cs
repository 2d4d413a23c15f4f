/*
 * Builds a station automation from site station settings, tied to a host it can wake.
 */
using Dorroza.Settings.Site;
using Dorroza.State.Services.Monitoring.Queue;

namespace Dorroza.State.Services.Monitoring.Automation;
using Station = Dorroza.Settings.Site.Station;

internal interface IStationAutomationFactory
{
    IStationAutomation CreateStation(Station settings, IAutomationHost host);
}
