using Dorroza.Integrations;
using Dorroza.Settings.Persistence;
using Dorroza.Settings.Site;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;


namespace Dorroza.Settings.Handlers;

// Applications need updating after changes.
internal class IntegrationHandler(IIntegrationRepository repository, ILogger<SettingsService> logger,
    IServiceProvider serviceProvider)
    : SettingHandler<Integration>("Integration", repository, logger)
{
    // Don't want to combine IntegrationHandler and IApplicationService.
    // Don't want to link construction of them. Moved in IServiceProvider for now.
    // This is broadly the same as Station and IStationService.
    private readonly IServiceProvider _serviceProvider = serviceProvider;


    /// <summary>
    ///   Applies the changes. Saves the last modified timestamp. Does not update settings.
    ///   A limited version of SetSettings, used for saving the result of a synchronisation with the API.
    /// </summary>
    /// <param name="settings">The setting changes that are being applied.</param>
    /// <param name="lastUpdated">The last modified timestamp to record (for the next synchronisation).</param>
    /// <returns>A task to await.</returns>
    public override async Task<int> ApplyUpdatesAsync(List<ISetting> settings, DateTimeOffset lastUpdated,
        CancellationToken cancellationToken)
    {
        // The base call runs first so List already holds the merged settings before the
        // application list is rebuilt.
        var changedCount = await base.ApplyUpdatesAsync(settings, lastUpdated, cancellationToken);

        // Runs even when nothing changed, so the application service is resent the current list
        // after every sync.
        UpdateApplications();

        return changedCount;
    }


    /// <summary>
    ///   Initializes the handler.
    /// </summary>
    /// <param name="cancellationToken">A cancellation token.</param>
    /// <returns>A task to await.</returns>
    public override async Task InitializeAsync(CancellationToken cancellationToken)
    {
        await base.InitializeAsync(cancellationToken);

        // Resolved here rather than injected, so constructing this handler never requires
        // constructing the application service.
        var service = _serviceProvider.GetRequiredService<IApplicationService>();

        // Covers the case where the application service loads after our settings, so it still
        // receives the list.
        service.Loaded += ApplicationService_Loaded;
    }


    /// <summary>
    ///   When the application service has loaded.
    /// </summary>
    private void ApplicationService_Loaded() =>
        UpdateApplications();


    /// <summary>
    ///   Updates the list of applications.
    /// </summary>
    private void UpdateApplications()
    {
        // Deleted integrations are dropped and each application is sent once, however many
        // integrations share it.
        var applications = List
            .Where(i => !i.Deleted)
            .Select(i => i.Application)
            .Distinct()
            .ToArray();

        var service = _serviceProvider.GetRequiredService<IApplicationService>();

        // Is fine to do asynchronously since items are ignored in GetItem().
        Task.Run(async () =>
        {
            // The task is never awaited, so an exception not caught here would go unobserved; it
            // is logged instead.
            try
            {
                await service.SetApplicationsAsync(applications);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Unexpected error updating application list.");
            }
        });
    }
}
