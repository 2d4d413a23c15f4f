// Stand-in for the Windows host (011_DorrozaApplicationWindows: WPF with a BlazorWebView, and the
// Windows Program in 005), which can't run here. It takes the same steps as that Program and
// WindowsDeviceApplicationBuilder, and shows Root through ASP.NET Core's Blazor server rendering
// on 127.0.0.1 instead of a window.
using Dorroza.Application;
using Dorroza.Application.Desktop;
using Dorroza.Host;
using Dorroza.Platform.Device;
using Dorroza.Shell;

Serilog.Log.Logger = Dorroza.Application.LoggerFactory.CreateDefaultLogger(null);

var configuration = ConfigurationLoader.LoadConfiguration(args);
ApplicationContext.Configuration = configuration;

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseStaticWebAssets();
builder.Services.AddSingleton<IConfiguration>(configuration);
builder.Services.AddDesktopApplication(enableRestart: true);
builder.Services.AddSingleton<IDeviceApplication>(i => new HostDeviceApplication(i));
// Error reporting stays off: its server (Sentry) can't be had, and the DSN the code carries is a placeholder.
builder.Services.AddApplicationServices(null, true, enableSentryReporting: false);
builder.Services.AddSingleton<IDeviceHostRuntimeProperties, DeviceHostRuntimeProperties>();
builder.Services.AddRazorComponents().AddInteractiveServerComponents();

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
    await app.RunAsync();
}
finally
{
    Serilog.Log.Information("Application terminated.");
    Serilog.Log.CloseAndFlush();
}
