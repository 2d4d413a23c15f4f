using Dorroza.Application;
using Dorroza.Communication.Peer.Authentication;
using Dorroza.Communication.Peer.Authorization;
using Dorroza.Devices;
using Dorroza.Communication.Peer.Eventing;
using Dorroza.Communication.Server;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.IdentityModel.Tokens;
using System.Text;

namespace Dorroza.Communication.Peer.Hosting
{
    /// <summary>
    /// Default application startup behavior for peer communication.
    /// </summary>
    /// <remarks>
    /// Handles plumbing in falls under the general category of initializing indpendent functional
    /// slices of the programming using extension point services to customize functionality per
    /// device.
    /// </remarks>
    internal class Startup
    {
        #region Fields

        /// <summary>
        /// Provides services that the host is willing to share.
        /// </summary>
        private readonly IServiceProvider _hostServiceProvider;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new <see cref="Startup"/>.
        /// </summary>
        /// <param name="hostServiceProvider">
        /// Provides services that the host is willing to share.
        /// </param>
        public Startup(IServiceProvider hostServiceProvider)
        {
            _hostServiceProvider = hostServiceProvider;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Configure the HTTP request pipeline.
        /// </summary>
        /// <param name="app">
        /// Defines a class that provides the mechanisms to configure an application's request
        /// pipeline.
        /// </param>
        public void Configure(IApplicationBuilder app)
        {
            // Runs before routing and authentication, so plain HTTP requests are redirected to
            // HTTPS before any credentials are checked.
            app.UseHttpsRedirection();

            app.UseRouting();

            // Authentication and authorization must sit between UseRouting and UseEndpoints. There
            // they can see the matched endpoint's metadata. Outside that position, authorization
            // attributes on controllers are not applied.
            app.UseAuthentication();
            app.UseAuthorization();

            app.UseEndpoints(endpoints =>
            {
                // The health endpoint is mapped without any authorization requirement of its own.
                endpoints.MapHealthChecks("/health");
                endpoints.MapControllers();
            });
        }

        /// <summary>
        /// Adds services to the container.
        /// </summary>
        /// <param name="services">Collection of configuration descriptors for servics.</param>
        public void ConfigureServices(IServiceCollection services)
        {
            //instantly stand up health check endpoint for this application
            services.AddHealthChecks();

            //add MVC and allow extensions to hook into it
            IMvcBuilder builder = services.AddControllers();

            // Extensions run before authentication is registered. Each one receives both the
            // container being built and the host's provider, so it can forward host services.
            foreach (IHostExtension hostExtension in _hostServiceProvider.GetServices<IHostExtension>())
            {
                hostExtension.AddControllers(builder);
                hostExtension.AddServices(services, _hostServiceProvider);
            }

            // Throws if the host registered no IDeviceHost, so startup fails rather than running
            // without signing settings.
            IDeviceHost deviceHost = _hostServiceProvider.GetRequiredService<IDeviceHost>();
            AuthorizationSettings authorizationSettings = new(deviceHost);

            // "Bearer" is the default scheme. The "Basic" handler is used only where an endpoint
            // or policy names it.
            services
                .AddAuthentication("Bearer")
                .AddJwtBearer(options =>
                {
                    // The key is the UTF-8 bytes of the settings string. This lambda runs when the
                    // options are first resolved, not when services are added.
                    var key = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(authorizationSettings.Key));
                    options.TokenValidationParameters.IssuerSigningKey = key;
                    options.TokenValidationParameters.ValidAudience = authorizationSettings.Audience;
                    options.TokenValidationParameters.ValidIssuer = authorizationSettings.Issuer;
                })
                .AddScheme<Microsoft.AspNetCore.Authentication.AuthenticationSchemeOptions, BasicAuthenticationHandler>("Basic", null);
            services.AddSingleton<IAuthenticationService, AuthenticationService>();
            services.AddAuthorization();

            services.AddSingleton(authorizationSettings);
            // Each factory forwards to the host's provider, so controllers receive the host's
            // instances rather than new ones built by this container.
            services.AddSingleton<IBasicAuthorizationProvider>((i) => _hostServiceProvider.GetRequiredService<IBasicAuthorizationProvider>());
            services.AddSingleton((i) => _hostServiceProvider.GetRequiredService<IEventService>());
            services.AddSingleton((i) => _hostServiceProvider.GetRequiredService<IDeviceHost>());
            services.AddSingleton((i) => _hostServiceProvider.GetRequiredService<IDeviceService>());
        }

        #endregion
    }
}
