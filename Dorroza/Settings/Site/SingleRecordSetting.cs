/*
 * Setting base without a Name; SystemSettings derives from it.
 */
namespace Dorroza.Settings.Site;

public abstract class SingleRecordSetting : Setting;
