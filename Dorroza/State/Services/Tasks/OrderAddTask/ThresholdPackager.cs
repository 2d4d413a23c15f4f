/*
 * Copies an ordering channel's priority rank and its early, target and late threshold values into
 * an order-add command. It looks each one up in settings and writes the results straight into the
 * command it was given.
 */
using Dorroza.Settings;
using Dorroza.State.Commands;

namespace Dorroza.State.Services.Tasks.OrderAddTask
{
    internal class ThresholdPackager : IThresholdPackager
    {
        private readonly OrderAddCommand _command;
        private readonly int _channel;
        private readonly ISettingsService _settingsService;

        public ThresholdPackager(OrderAddCommand command, int channel, ISettingsService settingsService)
        {
            _command = command;
            _channel = channel;
            _settingsService = settingsService;
        }

        public void Package()
        {
            var orderingChannel = _settingsService.GetOrderingChannel(_channel, true);
            var priority = orderingChannel.Priority.HasValue
                ? _settingsService.GetPriority(orderingChannel.Priority.Value, true)
                : null;

            // With no priority configured for the channel, every priority and threshold field on
            // the command is left untouched.
            if (priority != null)
            {
                if (priority.EarlyThreshold.HasValue)
                {
                    var earlyThreshold = _settingsService.GetThreshold(priority.EarlyThreshold.Value, false);

                    // An early threshold number that settings cannot resolve sets the command's
                    // value to null.
                    _command.EarlyThreshold = earlyThreshold?.Value;
                }
            }

            if (orderingChannel.Priority.HasValue && priority != null)
            {
                // Rank, target and late thresholds are set only when a priority was found.
                SetPriority(priority);
            }
        }

        private void SetPriority(Dorroza.Settings.Site.Priority priority)
        {
            _command.Priority = priority.Rank;

            // The target and late threshold numbers are passed as they are, unlike the optional
            // early threshold. A number that is not found in settings gives a null value on the
            // command.
            var targetThreshold = _settingsService.GetThreshold(priority.TargetThreshold, false);

            _command.TargetThreshold = targetThreshold?.Value;

            var lateThreshold = _settingsService.GetThreshold(priority.LateThreshold, false);

            _command.LateThreshold = lateThreshold?.Value;
        }
    }
}
