using System;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Application;

/// <summary>
/// Provides global access to the application-level configuration and service provider.
/// </summary>
public static class ApplicationContext
{
    /// <summary>
    /// Gets or sets the global application configuration root.
    /// </summary>
    public static IConfiguration Configuration { get; set; } = null!;

    /// <summary>
    /// Gets or sets the global service provider for dependency resolution.
    /// </summary>
    public static IServiceProvider ServiceProvider { get; set; } = null!;
}
