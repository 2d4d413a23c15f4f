/*
 * Builds the application's configuration from sources rooted in the working directory, with each
 * later source overriding keys set by an earlier one. The order is the optional appsettings.json,
 * then the development file only while a debugger is attached, then environment variables, then
 * command-line arguments.
 */
using System.Diagnostics;
using Microsoft.Extensions.Configuration;

namespace Dorroza.Application.Desktop;

public class ConfigurationLoader
{
    public static IConfiguration LoadConfiguration(string[] commandLineArgs)
    {
        var configuration = new ConfigurationBuilder()
            .SetBasePath(Directory.GetCurrentDirectory());

        AppSettingsFileValidator.Validate();
        configuration.AddJsonFile("appsettings.json", true);

        if (Debugger.IsAttached)
        {
            configuration.AddJsonFile("appsettings.Development.json", true);
        }

        configuration.AddEnvironmentVariables();

        // A null or empty argument array skips the command-line source entirely.
        if (commandLineArgs != null && commandLineArgs.Length > 0)
            configuration.AddCommandLine(commandLineArgs);

        return configuration.Build();
    }
}
