/*
 * Names the deployment environments Dev, Stage and Live, with Dev as zero.
 */
namespace Dorroza.Environment;

public enum EnvironmentType
{
    Dev,
    Stage,
    Live
}
