/*
 * Immutable holder pairing a diagnostic job's id and timestamp with the CancellationTokenSource
 * for it, stored as passed and exposed through get-only properties.
 */
using System;
using System.Threading;

namespace Dorroza.Diagnostic
{
    internal class DiagnosticRequest
    {
        private readonly DateTimeOffset _timestamp;
        private readonly Guid _jobId;
        private readonly CancellationTokenSource _cts;

        public DiagnosticRequest(DateTimeOffset timestamp, Guid jobId, CancellationTokenSource cts)
        {
            _timestamp = timestamp;
            _jobId = jobId;
            _cts = cts;
        }

        public DateTimeOffset Timestamp => _timestamp;
        public Guid JobId => _jobId;
        public CancellationTokenSource Cts => _cts;
    }
}
