/*
 * Compares local and remote rerouting lists, returning reroutes to add and to remove.
 */
namespace Dorroza.Printing.Processing;

interface IRemoteReroutingComparer
{
  (List<Rerouting> additionalReroutes, List<Rerouting> removedReroutes) Compare(List<Rerouting> localList, List<Rerouting> remoteList);
}
