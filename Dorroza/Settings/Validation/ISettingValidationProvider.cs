using Dorroza.Validation;

namespace Dorroza.Settings.Validation;

/// <summary>
/// Gives the setting validator of a setting type, for <see cref="DataAnnotations.SettingAttribute"/>.
/// </summary>
public interface ISettingValidationProvider : IIdValidationProvider<int>;
