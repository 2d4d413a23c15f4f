namespace Dorroza.State.Commands;

/// <summary>
/// Names the validator of a command. Declared from its callers: nothing of this program calls it.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class ValidatorAttribute : Attribute
{
    public ValidatorAttribute(Type validatorType)
    {
    }
}
