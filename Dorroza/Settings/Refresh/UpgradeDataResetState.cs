/*
 * Flag that SettingsDataResetTarget raises and SettingsRefreshTarget checks before refreshing.
 */
namespace Dorroza.Settings.Refresh
{
    internal class UpgradeDataResetState
    {
        internal bool IsResetInProgress { get; set; }
    }
}
