/*
 * Names the sounds played for scan results, ready work and system messages.
 */
namespace Dorroza;

public enum Sound
{
    ScanError,
    ScanSuccess,
    ScanWarning,
    WorkReady,
    SystemMessage
}
