/*
 * Hands the injected setting validators straight to IntIdValidationProvider and adds no members of
 * its own.
 */
using Dorroza.Validation;

namespace Dorroza.Settings.Validation;

internal class ValidationProvider(IEnumerable<ISettingValidator> validators) : IntIdValidationProvider(validators) { }
