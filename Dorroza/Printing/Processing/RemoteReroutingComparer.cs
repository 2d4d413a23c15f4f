using Dorroza.Printing.Persistence;

namespace Dorroza.Printing.Processing;

/// <summary>
/// Merges rerouting rules keyed by Source. Each side must have at most one rule per Source, or
/// ToDictionary throws.
/// </summary>
internal class RemoteReroutingComparer : IRemoteReroutingComparer
{
    #region IRemoteReroutingComparer Members
        
    public (List<Rerouting>, List<Rerouting> ) Compare(
        List<Rerouting> localList, 
        List<Rerouting> remoteList)
    {
        // dictionaries
        var local = localList.ToDictionary(x => x.Source);
        var remote = remoteList.ToDictionary(x => x.Source);
    
        // push and pull lists
        List<Rerouting> upload = [];
        List<Rerouting> download = [];                
    
        // for each source, determine if any reroutings need transferring
        HashSet<int> sources = [.. local.Keys];
        sources.UnionWith(remote.Keys);
        // A rule is sent to the side that lacks it or holds an older Updated value. Equal Updated
        // values transfer nothing, and at most one direction applies per source.
        foreach (var source in sources)
        {
            // get local and remote reroutings
            local.TryGetValue(source, out var localRerouting);
            remote.TryGetValue(source, out var remoteRerouting);
            
            // if this device has a rerouting that the remote does not, or a more recent rerouting, upload it
            if (localRerouting != null && remoteRerouting == null)
                upload.Add(localRerouting);
            else if (localRerouting != null && remoteRerouting != null && 
                     localRerouting.Updated > remoteRerouting.Updated)
                upload.Add(localRerouting);

            // if the remote device has a rerouting that this device does not, or a more recent rerouting, download it
            if (remoteRerouting != null && localRerouting == null)
                download.Add(remoteRerouting);
            else if (localRerouting != null && remoteRerouting != null && 
                     remoteRerouting.Updated > localRerouting.Updated)
                download.Add(remoteRerouting);
        }

        // results
        return (upload, download);
    }
        
    #endregion
}
