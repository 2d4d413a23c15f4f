namespace Dorroza.DataAnnotations;

/// <summary>
/// Flags enum; Not negates a RequiredWhen condition on the dependent property.
/// </summary>
[Flags]
public enum RequiredWhenOptions
{
    None = 0x0,
    Not  = 0x1
}
