/*
 * Writes a process dump named stacks.txt into the given directory through the generator.
 * Cancellation is swallowed silently and any other exception is logged and reported, so callers
 * never receive an exception from GenerateAsync.
 */
using Dorroza.Logging;

namespace Dorroza.Diagnostic;

internal class ProcessDumpCoordinator : IProcessDumpCoordinator
{
    private const string StacksFilename = "stacks.txt";

    private readonly IProcessDumpGenerator _generator;
    private readonly Microsoft.Extensions.Logging.ILogger _logger;

    public ProcessDumpCoordinator(IProcessDumpGenerator generator, Microsoft.Extensions.Logging.ILogger<ProcessDumpCoordinator> logger)
    {
        _generator = generator;
        _logger = logger;
    }

    public async Task GenerateAsync(string directory, CancellationToken cancellationToken)
    {
        try
        {
            // The file name is fixed, so repeated calls for the same directory target the same
            // path.
            var stacksPath = Path.Combine(directory, StacksFilename);

            await _generator.GenerateAsync(stacksPath, cancellationToken);
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception ex)
        {
            _logger.LogAndReportError(ex, "An error occurred while generating the process dump.");
        }
    }
}
