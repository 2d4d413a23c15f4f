/*
 * Creates IProcess instances, either a new one or one for the current process.
 */
namespace Dorroza.Diagnostics;

public interface IProcessFactory
{
    IProcess CreateProcess();
    IProcess GetCurrentProcess();
}
