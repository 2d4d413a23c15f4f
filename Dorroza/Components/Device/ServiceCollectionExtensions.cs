using MudBlazor;
using MudBlazor.Services;

namespace Dorroza.Components.Device;

public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Registers MudBlazor and the device's dialog services. The dialog service is one instance for
    /// the application, so singleton handlers can open dialogs in its one window.
    /// </summary>
    public static IServiceCollection AddComponentsServices(this IServiceCollection services)
    {
        services.AddSingleton<IDialogService, DialogService>();
        services.AddMudServices();
        services.AddSingleton<IMessageDialogService, MessageDialogService>();
        services.AddSingleton<IWaitService, WaitService>();

        return services;
    }
}
