namespace Microsoft.Extensions.Validation.Embedded;

/// <summary>
/// Indicates that a type should have a validatable type info generated for it.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Class)]
internal sealed class ValidatableTypeAttribute : System.Attribute;
