namespace Dorroza.Shell.Resolvers;

/// <summary>
/// An order's ordering channel as the site's settings name it.
/// </summary>
internal interface IChannelResolver
{
    string GetName(int? number, string? name);
}
