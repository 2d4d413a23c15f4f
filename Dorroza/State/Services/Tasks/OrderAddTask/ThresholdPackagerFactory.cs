/*
 * Creates a ThresholdPackager bound to one command and one ordering channel. Each packager shares
 * this factory's settings service and writes into the command it is given.
 */
using Dorroza.Settings;
using Dorroza.State.Commands;

namespace Dorroza.State.Services.Tasks.OrderAddTask
{
    internal class ThresholdPackagerFactory : IThresholdPackagerFactory
    {
        private readonly ISettingsService _settingsService;

        public ThresholdPackagerFactory(ISettingsService settingsService)
        {
            _settingsService = settingsService;
        }

        public IThresholdPackager CreatePackager(OrderAddCommand command, int channel)
        {
            return new ThresholdPackager(command, channel, _settingsService);
        }
    }
}
