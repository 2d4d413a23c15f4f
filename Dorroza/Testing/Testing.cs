namespace Dorroza.Testing;

/// <summary>
/// Implementation of <see cref="ITesting"/> for the program, which never runs as a test.
/// </summary>
internal class Testing : ITesting
{
    public bool IsTesting => false;
}
