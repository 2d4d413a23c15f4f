/*
 * Fetches the rerouting list held by the device with the given number.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Printing.Peering;

interface IReroutingServiceClient
{
  Task<List<Rerouting>> GetReroutingAsync(int device, CancellationToken cancellationToken);
}
