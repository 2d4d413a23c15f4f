/*
 * Pairs a scan status with a message that callers cannot change; the one-argument constructor uses
 * an empty message.
 */
namespace Dorroza.Shell.Handlers.Scanning;

internal class ScanResult(ScanResultStatus status, string message) {
    public ScanResult(ScanResultStatus status) : this(status, string.Empty) {
    }

    public ScanResultStatus Status { get; private set; } = status;
    public string Message { get; private set; } = message;
}
