/*
 * Make queue processor handling added and changed items and station settings updates, each
 * returning a flag.
 */
using Dorroza.Settings.Site;

namespace Dorroza.State.Services.Monitoring.Queue;
using Station = Dorroza.Settings.Site.Station;

internal interface IMakeQueueMonitorProcessor : IQueueMonitorProcessor
{
    bool OnItemAdded(IMakeItem item);

    bool OnItemChanged(MakeItemChangeType type, IMakeItem item);

    bool UpdateStation(Station newStation);
}
