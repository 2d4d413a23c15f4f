/*
 * Abstracts an operating-system process that can be started, have its output and error streams
 * read, be awaited until exit, report its id and exit code, and be disposed.
 */
using System.Diagnostics;

namespace Dorroza.Diagnostics;

public interface IProcess : IDisposable
{
    int ExitCode { get; }

    int Id { get; }

    StreamReader StandardError { get; }

    StreamReader StandardOutput { get; }

    ProcessStartInfo StartInfo { get; set; }

    bool Start();

    void WaitForExit();

    Task WaitForExitAsync(CancellationToken cancellationToken = default);
}
