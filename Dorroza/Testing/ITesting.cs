/*
 * Reports through IsTesting whether the program is running under test.
 */
namespace Dorroza.Testing;

public interface ITesting
{
    bool IsTesting { get; }
}
