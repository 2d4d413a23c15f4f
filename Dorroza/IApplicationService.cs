/*
 * Declares one contract for giving the application a state file as a FileInfo.
 */
namespace Dorroza;

public interface IApplicationService
{
    void SetStateFile(FileInfo config);

}
