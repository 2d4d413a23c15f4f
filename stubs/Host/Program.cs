// Stand-in for the Windows host (Dorroza/Application/Windows, 011: WPF with a BlazorWebView, and the
// Windows Program in 005), which can't run here. It takes the same steps as that Program and
// WindowsDeviceApplicationBuilder, and shows Root through ASP.NET Core's Blazor server rendering
// on 127.0.0.1 instead of a window.
using Dorroza.Application;
using Dorroza.Application.Desktop;
using Dorroza.Host;
using Dorroza.Platform.Device;
using Dorroza.Shell;

// The program keeps its settings file, data and logs in its working directory, as the Windows
// program does in its installation folder.
Directory.SetCurrentDirectory(AppContext.BaseDirectory);
Serilog.Log.Logger = Dorroza.Application.LoggerFactory.CreateDefaultLogger(null);

var configuration = ConfigurationLoader.LoadConfiguration(args);
ApplicationContext.Configuration = configuration;

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseStaticWebAssets();
builder.Services.AddSingleton<IConfiguration>(configuration);
builder.Services.AddDesktopApplication(enableRestart: true);
builder.Services.AddSingleton<IDeviceApplication>(i => new HostDeviceApplication(i));
// Error reporting stays off: its service can't be had here, and the code names no address for it.
builder.Services.AddApplicationServices(null, true, enableSentryReporting: false);
builder.Services.AddSingleton<IDeviceHostRuntimeProperties, DeviceHostRuntimeProperties>();
// The Windows program's window never leaves its view, so its one dialog service (015) has one page
// to show on. A page that has gone (a reload, a closed tab) ends at once here, rather than being
// kept for minutes to reconnect, so that nothing of the application calls into it.
builder.Services.AddRazorComponents().AddInteractiveServerComponents(i => i.DisconnectedCircuitMaxRetained = 0);
// An open page reconnects while the host stops and holds the stop for the whole timeout; the
// device's services have terminated by then, so the wait is kept short.
builder.Services.Configure<HostOptions>(i => i.ShutdownTimeout = TimeSpan.FromSeconds(3));

var app = builder.Build();
ApplicationContext.ServiceProvider = app.Services;
var deviceApplication = (HostDeviceApplication)app.Services.GetRequiredService<IDeviceApplication>();
deviceApplication.Host = app;
app.Lifetime.ApplicationStopping.Register(deviceApplication.Terminate);

app.UseStaticFiles();
app.UseAntiforgery();
app.MapRazorComponents<HostPage>()
    .AddAdditionalAssemblies(typeof(Root).Assembly)
    .AddInteractiveServerRenderMode();

Serilog.Log.Information("Application {Version} starting.", typeof(Root).Assembly.GetName().Version);
try
{
    // Started and stopped, not disposed, as the Windows runner does, so the last lines are logged.
    await app.StartAsync();
    await app.WaitForShutdownAsync();
}
finally
{
    Serilog.Log.Information("Application terminated.");
    Serilog.Log.CloseAndFlush();
}
