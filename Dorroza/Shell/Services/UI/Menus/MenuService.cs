/*
 * Implements the menu contract with two dictionaries that start empty and a one-time Initialize
 * step that only logs and sets the flag; nothing here fills the dictionaries.
 */
using Dorroza.Ordering.State;
using Dorroza.Shell.Menus;
using Microsoft.Extensions.Logging;

namespace Dorroza.Shell.Services.UI.Menus
{
    using Device = Dorroza.Shared.Device.Device;
    public class MenuService : IMenuService
    {
        private readonly ILogger<MenuService> logger;

        public MenuService(ILoggerFactory loggerFactory)
        {
            logger = loggerFactory.CreateLogger<MenuService>();
        }

        public bool IsInitialized { get; private set; } = false;

        public Dictionary<Destination, StaticMenu> DestinationMenus { get; private set; } = new Dictionary<Destination, StaticMenu>();

        public Dictionary<Device, StaticMenu> DeviceMenus { get; private set; } = new Dictionary<Device, StaticMenu>();

        /// <summary>
        /// Returns true on the first call only; every later call returns false without logging
        /// again.
        /// </summary>
        public bool Initialize()
        {
            if (IsInitialized)
                return false;

            logger.LogInformation($"{GetType().Name} Initialized");

            IsInitialized = true;
            return true;
        }
    }
}
