namespace Dorroza.Data.Conversion.Attributes;

/// <summary>
/// Names the interface under which a class is meant to be used.
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
public class PreferAttribute<T> : Attribute;
