/*
 * Feature switches, of which FinishAll is the only one and is off by default.
 */
namespace Dorroza.Shell.Configuration;

internal class FunctionsConfiguration
{
    public bool FinishAll { get; set; } = false;
}
