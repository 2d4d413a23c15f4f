/*
 * Declares an empty Execute method and holds no state.
 */
namespace Dorroza.Shell.Stations.Overwatch;

public class _Imports
{
    protected void Execute()
    {
    }
}
