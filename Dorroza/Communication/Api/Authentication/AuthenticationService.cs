/*
 * Signs an application in to this device's API. The request must name this device's site, and its
 * access key and secret must resolve to an application with at least one service permission, Local
 * or Hybrid API access, and an integration. On success a new token is generated, registered with
 * the authorizer under the access key, and returned with its expiry. Any failed check returns
 * null, which the route handler answers with 401.
 */
using Dorroza.Api.Authentication;
using Dorroza.Application;
using Dorroza.Integrations;
using Dorroza.Integrations.Site;
using Dorroza.Settings;
using System;

namespace Dorroza.Communication.Api.Authentication
{
    internal class AuthenticationService : IAuthenticationService
    {
        Dorroza.Integrations.IApplicationService _applicationService;
        Dorroza.Communication.Api.Authorization.IAuthorizer _authorizer;
        Dorroza.Application.IDeviceHostConfigProperties _deviceHostConfigProperties;
        Dorroza.Settings.ISettingsService _settingsService;
        ITokenGenerator _tokenGenerator;

        public AuthenticationService(
            IDeviceHostConfigProperties deviceHostConfigProperties,
            IApplicationService applicationService,
            ISettingsService settingsService,
            ITokenGenerator tokenGenerator,
            Dorroza.Communication.Api.Authorization.IAuthorizer authorizer)
        {
            _applicationService = applicationService;
            _authorizer = authorizer;
            _deviceHostConfigProperties = deviceHostConfigProperties;
            _settingsService = settingsService;
            _tokenGenerator = tokenGenerator;
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, so the site is compared before the
        /// key and secret are looked up.
        /// </summary>
        public AuthenticationResult Authenticate(AuthenticationInfo authenticationInfo)
        {
            if (!Validate(authenticationInfo))
            {
                return null;
            }

            var application = _applicationService.GetApplication(authenticationInfo.AccessKey, authenticationInfo.AccessSecret);

            if (application == null)
            {
                return null;
            }

            // A null permission array and an empty one are both rejected.
            if (application.ServicePermissions == null || application.ServicePermissions.Length == 0)
            {
                return null;
            }

            // Only applications that may use this device's API, locally or in hybrid mode, may
            // sign in; site-hosted or no access is rejected.
            if (application.ApiAccessMode != ApiAccessMode.Local && application.ApiAccessMode != ApiAccessMode.Hybrid)
            {
                return null;
            }

            var integration = _settingsService.GetIntegrationByApplication(application.Id, false);
            if (integration == null)
            {
                return null;
            }

            var token = _tokenGenerator.GenerateToken(application);

            // The authorizer is reached only after every check has passed, so a rejected request
            // registers nothing.
            _authorizer.Register(
                authenticationInfo.AccessKey,
                application,
                token);

            // Expiration is converted to UTC, so the result names the same instant whatever the
            // device's time zone.
            return new AuthenticationResult(token.Token, token.Expiration.UtcDateTime);

        }

        /// <summary>
        /// Returns false when Site is not a GUID, such as "abc". Otherwise the parsed value is
        /// compared with the site configured for this device host, so only the value must match,
        /// not its text form.
        /// </summary>
        private bool Validate(AuthenticationInfo authenticationInfo)
        {
            Guid site = default;
            if (!Guid.TryParse(authenticationInfo.Site, out site))
            {
                return false;
            }

            return site == _deviceHostConfigProperties.Site;
        }

    }
}
