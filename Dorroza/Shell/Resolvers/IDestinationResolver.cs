namespace Dorroza.Shell.Resolvers;

/// <summary>
/// An order's destination as the site's settings name it.
/// </summary>
internal interface IDestinationResolver
{
    string GetName(int? number, string? name);

    bool IsOrderTimerVisible(int? number);
}
