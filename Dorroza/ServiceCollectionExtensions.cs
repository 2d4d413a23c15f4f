using Dorroza.Diagnostics;
using Dorroza.IO;
using Dorroza.IO.Compression;
using Dorroza.Net.Http;
using Dorroza.Net.Sockets;
using Dorroza.PhoneNumber;
using Dorroza.Sockets;
using Dorroza.Testing;
using Dorroza.Text;
using Dorroza.Text.Json;
using Dorroza.Threading;
using Dorroza.Threading.Tasks;

namespace Dorroza;

public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Registers the shared services that stand in front of the runtime's static classes: threading,
    /// time, processes, files, JSON, text and phone numbers, HTTP and sockets.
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

        // Time, processes and test mode
        services.AddSingleton<ITimeProvider, SystemTimeProvider>();
        services.AddSingleton<IProcessFactory, ProcessFactory>();
        services.AddSingleton<IGCStatics, GCStatics>();
        services.AddSingleton<IOperatingSystem, OperatingSystemStatics>();
        services.AddSingleton<ITesting, Testing.Testing>();

        // IO
        services.AddSingleton<IFileStreamFactory, FileStreamFactory>();
        services.AddSingleton<IFileSystem, FileSystem>();
        services.AddSingleton<IZipFile, ZipFile>();

        // JSON
        services.AddSingleton<IJsonDocumentParser, JsonDocumentParser>();
        services.AddSingleton<IJsonSerializer, TextJsonSerializer>();

        // Text
        services.AddSingleton<IEncodingFactory, EncodingFactory>();
        services.AddSingleton<IPhoneNumberParser, PhoneNumberParser>();

        // HTTP
        services.AddSingleton<IHttpFileDownloader, HttpFileDownloader>();

        // Sockets
        services.AddSingleton<ISocketFactory, SocketFactory>();
        services.AddSingleton<IUdpClientFactory, UdpClientFactory>();

        return services;
    }
}
