using Dorroza.IO;
using Dorroza.IO.Compression;
using Dorroza.Net.Http;
using Dorroza.Net.Sockets;
using Dorroza.Sockets;
using Dorroza.Text.Json;
using Dorroza.Threading;
using Dorroza.Threading.Tasks;

namespace Dorroza;

public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Registers the shared services that stand in front of the runtime's static classes: threading,
    /// files, JSON and sockets.
    /// </summary>
    public static IServiceCollection AddSharedServices(this IServiceCollection services)
    {
        // Threading
        services.AddSingleton<IBackgrounderFactory, BackgrounderFactory>();
        services.AddSingleton<IDebouncerFactory, DebouncerFactory>();
        services.AddSingleton<IThreadStatics, ThreadStatics>();
        services.AddSingleton<ITaskStatics, TaskStatics>();
        services.AddSingleton<ITimerFactory, TimerFactory>();
        services.AddSingleton<IWaitHandleExtensions, Threading.WaitHandleExtensions>();

        // IO
        services.AddSingleton<IFileStreamFactory, FileStreamFactory>();
        services.AddSingleton<IFileSystem, FileSystem>();
        services.AddSingleton<IZipFile, ZipFile>();

        // JSON
        services.AddSingleton<IJsonSerializer, TextJsonSerializer>();

        // HTTP
        services.AddSingleton<IHttpFileDownloader, HttpFileDownloader>();

        // Sockets
        services.AddSingleton<ISocketFactory, SocketFactory>();
        services.AddSingleton<IUdpClientFactory, UdpClientFactory>();

        return services;
    }
}
