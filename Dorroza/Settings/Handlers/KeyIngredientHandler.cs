using Dorroza.Settings.Persistence;
using Dorroza.Settings.Site;
using Microsoft.Extensions.Logging;


namespace Dorroza.Settings.Handlers;

// Inherits shared logic, no extra work needed.
internal class KeyIngredientHandler(IKeyIngredientRepository repository, ILogger<SettingsService> logger)
    : SettingHandler<KeyIngredient>("KeyIngredient", repository, logger)
{ }
