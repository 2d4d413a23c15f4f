namespace Dorroza.Labor.State;

/// <summary>
/// An employee's break. Declared from its callers: the members they call.
/// </summary>
public interface IBreak
{
    Guid Id { get; }
}
