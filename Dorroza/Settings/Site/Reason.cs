/*
 * Reason adds nothing to NamedSetting; a record is only the shared fields and Name.
 */
namespace Dorroza.Settings.Site;

public class Reason : NamedSetting;
