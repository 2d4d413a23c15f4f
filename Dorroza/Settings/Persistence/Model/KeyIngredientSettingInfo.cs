/*
 * Entity for KeyIngredient setting records; adds nothing to SettingInfo.
 */
namespace Dorroza.Settings.Persistence.Model
{
    internal class KeyIngredientSettingInfo : SettingInfo
    {
    }
}
