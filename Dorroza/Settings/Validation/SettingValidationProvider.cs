/*
 * Passes the injected validators to IntIdValidationProvider and adds only the
 * ISettingValidationProvider interface.
 */
using Dorroza.Validation;

namespace Dorroza.Settings.Validation;

internal class SettingValidationProvider(IEnumerable<ISettingValidator> validators) : IntIdValidationProvider(validators), ISettingValidationProvider
{

}
