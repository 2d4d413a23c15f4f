using System.Diagnostics;

namespace Dorroza.Diagnostics;

/// <summary>
/// Implementation of <see cref="IProcessFactory"/> on <see cref="Process"/>.
/// </summary>
internal class ProcessFactory : IProcessFactory
{
    public IProcess CreateProcess() => new ProcessAdapter(new Process());

    public IProcess GetCurrentProcess() => new ProcessAdapter(Process.GetCurrentProcess());

    /// <summary>
    /// Implementation of <see cref="IProcess"/> that passes each call on to a <see cref="Process"/>.
    /// </summary>
    private sealed class ProcessAdapter(Process process) : IProcess
    {
        public int ExitCode => process.ExitCode;
        public int Id => process.Id;
        public StreamReader StandardError => process.StandardError;
        public StreamReader StandardOutput => process.StandardOutput;
        public ProcessStartInfo StartInfo { get => process.StartInfo; set => process.StartInfo = value; }

        public void Dispose() => process.Dispose();
        public bool Start() => process.Start();
        public void WaitForExit() => process.WaitForExit();
        public Task WaitForExitAsync(CancellationToken cancellationToken = default) => process.WaitForExitAsync(cancellationToken);
    }
}
