using Dorroza.SiteInfo;


namespace Dorroza.Settings.Aggregators;

/// <summary>
///   Service for obtaining whether the guest experience feature is enabled. Requires inherited side enabled.
/// </summary>
internal class GuestExperienceAggregator : IGuestExperienceAggregator
{
    private bool _isEnabled;
    private readonly ISettingsService _settingsService;
    private readonly ISiteInfoService _siteInfoService;


    public GuestExperienceAggregator(ISettingsService settingsService, ISiteInfoService siteInfoService)
    {
        _settingsService = settingsService;
        _siteInfoService = siteInfoService;

        // Settings and site info are separate sources, and both must allow guest experience.
        _settingsService.SystemSettingsChanged += SettingsService_SystemSettingsChanged;
        _siteInfoService.SiteInfoChanged += SiteInfoService_SiteInfoChanged;

        Update();
    }


    /// <summary>
    ///   Whether the feature is enabled. Only use this if you cannot attach to the Changed event.
    /// </summary>
    public bool IsEnabled =>
        _isEnabled;


    /// <summary>
    ///   Notifies changes to whether the feature is enabled.
    /// </summary>
    public event Action<bool>? Changed;


    private void SettingsService_SystemSettingsChanged() =>
        Update();


    private void SiteInfoService_SiteInfoChanged() =>
        Update();


    private void Update()
    {
        // Null site info is treated as disabled.
        var isEnabled = _settingsService.GetSystemSettings().GuestExperience && _siteInfoService.GetSiteInfo()?.GuestExperience == true;

        // Subscribers are told only when the combined value actually changes.
        if (_isEnabled != isEnabled)
        {
            _isEnabled = isEnabled;

            Changed?.Invoke(_isEnabled);
        }
    }
}
