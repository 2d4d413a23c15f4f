/*
 * Extends the base menu contract with two lookups to static menus, one keyed by destination and
 * one keyed by the shared Device type.
 */
using Dorroza.Ordering.State;
using Dorroza.Shell.Menus;

namespace Dorroza.Shell.Services.UI.Menus;

using Device = Dorroza.Shared.Device.Device;

public interface IMenuService : IBaseMenuService
{
    Dictionary<Destination, StaticMenu> DestinationMenus { get; }

    Dictionary<Device, StaticMenu> DeviceMenus { get; }

}
