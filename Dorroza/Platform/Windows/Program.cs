/*
 * Windows entry point: builds the device application, registers the application services and one
 * shared runtime-properties instance, then runs it and returns the runner's result as the exit
 * code.
 */
using System;
using Dorroza.Application;
using Dorroza.Application.Windows;
using Dorroza.Platform.Device;
using Dorroza.Shell;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Platform.Windows
{
    public class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            var builder = WindowsDeviceApplication.CreateBuilder(args);

            var isDebug = false;

            builder.ConfigureServices((context, services) =>
            {
                // isDebug is fixed at false, so the second argument is always true.
                services.AddApplicationServices(options: null, !isDebug);
                services.AddSingleton<IDeviceHostRuntimeProperties, DeviceHostRuntimeProperties>();
            });

            return WindowsDeviceApplicationRunner.Execute(builder);
        }
    }
}
