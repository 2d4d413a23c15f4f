using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Communication.Peer.Hosting;

/// <summary>
/// Lets a slice of the program add its controllers and services to the older HTTP version's web
/// host; declared from Startup with the members it calls. Nothing implements or registers it.
/// </summary>
public interface IHostExtension
{
    void AddControllers(IMvcBuilder builder);

    void AddServices(IServiceCollection services, IServiceProvider hostServiceProvider);
}
