/*
 * Declares a startable, stoppable service reporting orders whose acceptance failed.
 */
using Dorroza.State.Services;

namespace Dorroza.Ordering;

internal interface IOrderRecoveryService
{
    public event Action<NewOrder>? OrderAcceptanceFailed;

    void Start();
    void Stop();
}
