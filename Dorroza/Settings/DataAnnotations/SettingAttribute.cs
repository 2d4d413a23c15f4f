using System.ComponentModel.DataAnnotations;
using Dorroza.DataAnnotations;
using Dorroza.Settings.Validation;


namespace Dorroza.Settings.DataAnnotations;

// Note that this is for Int only right now.
public class SettingAttribute : ValidateIntIdAttribute<ISettingValidationProvider>
{ }
