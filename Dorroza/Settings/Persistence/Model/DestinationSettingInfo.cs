/*
 * Destination setting rows, with every column inherited from SettingInfo.
 */
namespace Dorroza.Settings.Persistence.Model;

class DestinationSettingInfo : SettingInfo { }
