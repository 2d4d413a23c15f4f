/*
 * Checks placeholder names against one static, case-sensitive set; Replaceables hands out that
 * same set, which all instances share.
 */
namespace Dorroza.Messaging.Replaceables;

internal class ReplaceableRegistry : IReplaceableRegistry
{
    private static readonly HashSet<string> _replaceables = new()
    {
        "ExpectedFinishTime",
        "RequestedTime",
        "SiteName"
    };

    public HashSet<string> Replaceables => _replaceables;

    public bool IsReplaceable(string key)
    {
        return _replaceables.Contains(key);
    }
}
