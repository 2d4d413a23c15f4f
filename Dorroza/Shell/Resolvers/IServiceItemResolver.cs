using Dorroza.State;

namespace Dorroza.Shell.Resolvers;

/// <summary>
/// The service items an order needs, such as cutlery or bags.
/// </summary>
internal interface IServiceItemResolver
{
    Dictionary<int, int> GetServiceItems(IOrder order);
}
