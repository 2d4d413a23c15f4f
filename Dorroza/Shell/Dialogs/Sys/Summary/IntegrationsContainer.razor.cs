/*
 * Code-behind for a summary panel listing the site's integrations. It loads the list once on
 * initialization and again whenever any integration changes.
 */
using Dorroza.Settings;
using Dorroza.Settings.Site;
using Microsoft.AspNetCore.Components;

namespace Dorroza.Shell.Dialogs.Sys.Summary;

public partial class IntegrationsContainer : IDisposable
{
    [Inject] private ISettingsService SettingsService { get; set; } = null!;
    
    /// <summary>
    /// Starts empty so the markup has a list before the first load completes.
    /// </summary>
    private IEnumerable<Integration> _integrations = [];

    protected override void OnInitialized()
    {
        SettingsService.IntegrationChanged += SettingsService_IntegrationChanged;
    }

    public void Dispose()
    {
        SettingsService.IntegrationChanged -= SettingsService_IntegrationChanged;
    }

    protected override async Task OnInitializedAsync()
    {
        await LoadDataAsync();
    }

    private async Task LoadDataAsync()
    {
        _integrations = SettingsService.GetIntegrations();
        // Change events may arrive off the renderer's thread, so re-rendering goes through
        // InvokeAsync.
        await InvokeAsync(StateHasChanged);
    }
    
    private void SettingsService_IntegrationChanged(int number)
    {
        // The changed integration's number is ignored, and the whole list is fetched again.
        LoadDataAsync();
    }
}
