using Dorroza.Validation;

namespace Dorroza.Settings.Validation;

/// <summary>
/// Checks that a number names an existing setting of one <see cref="IIdValidator{T}.Type"/>.
/// </summary>
internal interface ISettingValidator : IIdValidator<int>;
