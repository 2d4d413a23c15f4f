/*
 * Contract for checking a named database before it is opened.
 */
namespace Dorroza.Persistence;

internal interface IDatabaseVerifier
{
    Task VerifyAsync(string name, CancellationToken cancellationToken);
}
