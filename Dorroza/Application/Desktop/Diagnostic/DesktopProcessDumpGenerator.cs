/*
 * Produces a dump of the current process by launching an external DumpGenerator executable,
 * passing the current process id and the target path as arguments. On macOS the executable is
 * first marked runnable with chmod, and on Windows shell execution is turned off. Both output
 * streams are captured so that a non-zero exit code can be logged and reported with the tool's
 * output. Cancellation ends the wait silently, while any other failure to run the tool is logged
 * and reported instead of being thrown to the caller.
 */
using Dorroza.Diagnostic;
using Dorroza.Diagnostics;
using Dorroza.Logging;
using Microsoft.Extensions.Logging;

namespace Dorroza.Application.Desktop.Diagnostic;

internal class DesktopProcessDumpGenerator : IProcessDumpGenerator
{
    public DesktopProcessDumpGenerator(
        IProcessFactory processFactory,
        IOperatingSystem operatingSystem,
        ILogger<DesktopProcessDumpGenerator> logger
    )
    {
        _logger = logger;
        _operatingSystem = operatingSystem;
        _processFactory = processFactory;
    }

    public async Task GenerateAsync(string path, CancellationToken cancellationToken)
    {
        _logger.LogInformation("Generating process dump at {Path}.", path);

        // Arguments go in the order process id, then dump path, for example "1234" followed by the
        // path given.
        var pid = _processFactory.GetCurrentProcess().Id;
        var process = _processFactory.CreateProcess();
        process.StartInfo.FileName = DumpGenerator;
        process.StartInfo.ArgumentList.Add(pid.ToString());
        process.StartInfo.ArgumentList.Add(path);
        if (_operatingSystem.IsWindows())
        {
            // Redirecting the standard streams below requires shell execution to be off.
            process.StartInfo.UseShellExecute = false;
        }
        else if (_operatingSystem.IsMacOS())
        {
            // chmod is run and waited on before the tool starts, so the relative DumpGenerator
            // file in the working directory is executable when launched.
            EnsureExecuteAccess();
        }

        process.StartInfo.RedirectStandardOutput = true;
        process.StartInfo.RedirectStandardError = true;

        try
        {
            process.Start();

            // Read stdout/stderr concurrently to avoid classic deadlocks where the child process
            // fills one pipe buffer while the parent is waiting for exit.
            var outputTask = process.StandardOutput.ReadToEndAsync(cancellationToken);
            var errorTask = process.StandardError.ReadToEndAsync(cancellationToken);

            // Wait for the process to exit, then await both pipe read tasks. This allows the
            // CancellationToken to interrupt us if the dump generator hangs.
            await process.WaitForExitAsync(cancellationToken);

            var output = await outputTask;
            var error = await errorTask;

            // A non-zero exit is reported but not thrown, so callers never see the tool's failure
            // as an exception.
            if (process.ExitCode != 0)
            {
                var detail = CombineOutput(output, error);
                _logger.LogAndReportError(
                    "DumpGenerator exited with code {ExitCode}. Output: {Output}",
                    process.ExitCode,
                    detail
                );
            }
        }
        catch (OperationCanceledException)
        {
            // Cancellation requested; stop waiting without reporting.
        }
        catch (Exception ex)
        {
            _logger.LogAndReportError(ex, "Failed to run DumpGenerator process.");
        }
    }

    /// <summary>
    /// Joins trimmed stdout and stderr with " | ", skipping blank parts. For example, "ok " and "
    /// warn" give "ok | warn", a blank stdout with "err" gives "err", and two blank streams give
    /// "(no output)".
    /// </summary>
    private static string CombineOutput(string output, string error)
    {
        var combined = string.Empty;

        if (!string.IsNullOrWhiteSpace(output))
        {
            combined = output.Trim();
        }

        if (!string.IsNullOrWhiteSpace(error))
        {
            if (combined.Length > 0)
            {
                combined += " | ";
            }

            combined += error.Trim();
        }

        return combined.Length > 0 ? combined : "(no output)";
    }

    /// <summary>
    /// Runs chmod +x on DumpGenerator relative to the working directory and blocks until it
    /// finishes; the exit code of chmod is not checked.
    /// </summary>
    private void EnsureExecuteAccess()
    {
        var process = _processFactory.CreateProcess();
        process.StartInfo.FileName = "chmod";
        process.StartInfo.Arguments = "+x DumpGenerator";
        process.Start();
        process.WaitForExit();
    }

    private const string DumpGenerator = "DumpGenerator";

    private readonly ILogger _logger;
    private readonly IOperatingSystem _operatingSystem;
    private readonly IProcessFactory _processFactory;
}
