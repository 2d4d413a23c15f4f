namespace Dorroza.DataAnnotations;

/// <summary>
/// A condition on a named property of an object: met when the property holds one of the values,
/// or, when <paramref name="conditionShouldBeMet"/> is false, when it holds none of them.
/// </summary>
public class PropertyCondition(string name, object[] values, bool conditionShouldBeMet = true)
{
    public string Name { get; } = name;

    /// <summary>
    /// Whether the condition is met on <paramref name="instance"/>; null when it has no such property.
    /// </summary>
    public bool? IsMet(object instance)
    {
        var property = instance.GetType().GetProperty(Name);
        if (property is null)
            return null;

        var value = property.GetValue(instance);
        return values.Any(i => Equals(i, value)) == conditionShouldBeMet;
    }
}
