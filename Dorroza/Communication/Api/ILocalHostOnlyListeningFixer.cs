/*
 * Attempts to resolve local-host-only listening; the result reports success.
 */
using System.Threading.Tasks;

namespace Dorroza.Communication.Api
{
    internal interface ILocalHostOnlyListeningFixer
    {
        Task<bool> FixAsync();
    }
}
