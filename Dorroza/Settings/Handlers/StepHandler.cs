using Dorroza.Settings.Persistence;
using Dorroza.Settings.Site;
using Microsoft.Extensions.Logging;


namespace Dorroza.Settings.Handlers;

// Inherits shared logic, no extra work needed.
internal class StepHandler(IStepRepository repository, ILogger<SettingsService> logger)
    : SettingHandler<Step>("Step", repository, logger)
{ }
