namespace Dorroza.DataAnnotations;

/// <summary>
/// Helpers shared by the validation attributes.
/// </summary>
internal static class AttributeHelper
{
    /// <summary>
    /// True when <paramref name="value"/> is the default of <paramref name="type"/>: null for a
    /// reference or nullable type, the zero value for any other value type.
    /// </summary>
    public static bool IsDefaultValue(object? value, Type type)
    {
        var defaultValue = type.IsValueType && Nullable.GetUnderlyingType(type) is null
            ? Activator.CreateInstance(type)
            : null;
        return Equals(value, defaultValue);
    }
}
