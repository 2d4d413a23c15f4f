/*
 * Contract for a service whose Initialize result and IsInitialized flag report its setup.
 */
namespace Dorroza.Shell.Services.UI.Menus;

public interface IBaseMenuService
{

    bool IsInitialized { get; }

    bool Initialize();

}
