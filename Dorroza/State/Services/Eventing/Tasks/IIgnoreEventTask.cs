/*
 * Ignores one event; true when newly ignored, false when already ignored.
 */
using System.Threading.Tasks;

namespace Dorroza.State.Services.Eventing.Tasks;

internal interface IIgnoreEventTask
{
    Task<bool?> ExecuteAsync();
}
