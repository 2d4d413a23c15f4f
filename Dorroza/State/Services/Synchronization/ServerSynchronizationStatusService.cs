/*
 * Holds one synchronized flag and raises Synchronized whenever its value actually changes, in
 * either direction, including a change back to false.
 */
namespace Dorroza.State.Services.Synchronization
{
    internal class ServerSynchronizationStatusService : IServerSynchronizationStatusService
    {
        public bool IsSynchronized
        {
            get => _isSynchronized;
            set
            {
                if (_isSynchronized != value)
                {
                    _isSynchronized = value;
                    Synchronized?.Invoke();
                }
            }
        }

        public event Action Synchronized;

        private bool _isSynchronized;
    }
}
