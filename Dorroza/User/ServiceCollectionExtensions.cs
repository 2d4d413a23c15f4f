/*
 * Registers the user-layer services as singletons, so the app shares one failure monitor, one set
 * of window properties and one user state.
 */
using Dorroza.User.Application;
using Dorroza.User.Monitoring;
using Dorroza.User.State;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.User;

public static class ServiceCollectionExtensions
{
    /// <summary>
    /// This extension block makes AddUserServices callable as an extension method on
    /// IServiceCollection.
    /// </summary>
    extension(IServiceCollection services)
    {
        public IServiceCollection AddUserServices()
        {
            // User services
            services.AddSingleton<IOrderFailureMonitor, OrderFailureMonitor>();
            services.AddSingleton<IWindowProperties, WindowProperties>();
            services.AddSingleton<IUserState, UserState>();

            return services;
        }
    }
}
