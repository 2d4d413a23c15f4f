/*
 * Resets state asynchronously, honoring a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.State.Services;

internal interface IStateResetter
{
    Task ResetStateAsync(CancellationToken cancellationToken);
}
