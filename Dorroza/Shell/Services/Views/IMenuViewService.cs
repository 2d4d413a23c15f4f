namespace Dorroza.Shell.Services.Views;

/// <summary>
/// Maps menus to their views. Declared from its callers: nothing calls its members.
/// </summary>
public interface IMenuViewService
{
}
