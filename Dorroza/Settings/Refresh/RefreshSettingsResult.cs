/*
 * Outcome of one settings update run: the names of changed types and the count of types that
 * failed.
 */
namespace Dorroza.Settings.Refresh
{
    public class RefreshSettingsResult
    {
        private readonly List<string> _changedTypes;
        public IReadOnlyList<string> ChangedTypes => _changedTypes;

        private readonly int _failedCount;
        public int FailedCount => _failedCount;

        /// <summary>
        /// Keeps the given list itself rather than a copy; ChangedTypes exposes that same list
        /// read-only.
        /// </summary>
        internal RefreshSettingsResult(List<string> changedTypes, int failedCount)
        {
            _changedTypes = changedTypes;
            _failedCount = failedCount;
        }
    }
}
