/*
 * Code-behind for a summary panel that re-renders whenever the site info service reports a change.
 * It subscribes in OnInitialized and unsubscribes in Dispose before calling the base disposal.
 */
using Dorroza.SiteInfo;
using Microsoft.AspNetCore.Components;

namespace Dorroza.Shell.Dialogs.Sys.Summary;

public partial class GuestExperienceContainer
{
    [Inject] private ISiteInfoService SiteInfoService { get; set; } = null!;
    
    protected override void OnInitialized()
    {
        base.OnInitialized();
        
        SiteInfoService.SiteInfoChanged += SiteInfoService_SiteInfoChanged;
    }

    public override void Dispose()
    {
        SiteInfoService.SiteInfoChanged -= SiteInfoService_SiteInfoChanged;
        base.Dispose();
    }

    private void SiteInfoService_SiteInfoChanged()
    {
        ReRender();
    }
}
