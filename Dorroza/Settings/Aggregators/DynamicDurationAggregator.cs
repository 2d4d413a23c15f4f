using Dorroza.Settings.Site;
using Dorroza.SiteInfo;


namespace Dorroza.Settings.Aggregators;

/// <summary>
///   Service for obtaining whether the dynamic duration feature is enabled. Requires inherited side enabled.
/// </summary>
internal class DynamicDurationAggregator : IDynamicDurationAggregator
{
    private bool _isEnabled;
    private readonly ISettingsService _settingsService;
    private readonly ISiteInfoService _siteInfoService;


    public DynamicDurationAggregator(ISettingsService settingsService, ISiteInfoService siteInfoService)
    {
        _settingsService = settingsService;
        _siteInfoService = siteInfoService;

        // Either source can switch the result, so both events trigger a recalculation.
        _settingsService.SystemSettingsChanged += SettingsService_SystemSettingsChanged;
        _siteInfoService.SiteInfoChanged += SiteInfoService_SiteInfoChanged;

        // Sets the first value; subscribers attach after construction and are only told about
        // later changes.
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
        var systemSettings = _settingsService.GetSystemSettings();
        // Site info may be null; that counts as disabled instead of throwing.
        var guestExpEnabled = systemSettings.GuestExperience && _siteInfoService.GetSiteInfo()?.GuestExperience == true;
        var isEnabled = CalculateDynamicDurationEnabled(systemSettings, guestExpEnabled);

        // Changed fires only when the result flips, not on every settings or site update.
        if (_isEnabled != isEnabled)
        {
            _isEnabled = isEnabled;

            Changed?.Invoke(_isEnabled);
        }
    }


    /// <summary>
    /// Both flags must be set; dynamic durations are never on without guest experience.
    /// </summary>
    private bool CalculateDynamicDurationEnabled(SystemSettings systemSettings, bool guestExpEnabled) =>
        systemSettings.DynamicDurations & guestExpEnabled;
}
