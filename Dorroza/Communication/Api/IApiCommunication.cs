/*
 * Public entry point to the device API: initialize, terminate, read and watch listening status,
 * and act on local-host-only listening.
 */
using System;
using System.Runtime;
using System.Threading.Tasks;

namespace Dorroza.Communication.Api
{
    public interface IApiCommunication
    {
        ListeningStatus ListeningStatus { get; }
        void Initialize();
        void Terminate();
        Task<bool> FixLocalHostOnlyListening();
        event Action<ListeningStatus> ListeningStatusChanged;
    }
}
