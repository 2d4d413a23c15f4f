/*
 * Entity for Workflow setting records; adds nothing to SettingInfo.
 */
namespace Dorroza.Settings.Persistence.Model
{
    internal class WorkflowSettingInfo : SettingInfo
    {
    }
}
