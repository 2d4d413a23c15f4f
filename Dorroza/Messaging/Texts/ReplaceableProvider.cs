/*
 * Resolves the placeholder names of a text template into values for an order and a site, and
 * returns them as a name-to-value map.
 */
using System.Collections.Generic;
using Microsoft.Extensions.Logging;

namespace Dorroza.Messaging.Texts
{
    internal class ReplaceableProvider : IReplaceableProvider
    {
        private readonly ILogger _logger;

        public ReplaceableProvider(ILogger<TextService> logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Dictionary.Add throws on a repeated name, so the names must be distinct.
        /// </summary>
        public IDictionary<string, string> GetReplaceables(IEnumerable<string> names, IMessagingOrder? order, string siteName)
        {
            var result = new Dictionary<string, string>();

            foreach (var name in names)
            {
                var value = GetValue(name, order, siteName);
                result.Add(name, value);
            }

            return result;
        }

        /// <summary>
        /// Names match case-sensitively. Times use the current culture's short time pattern, and a
        /// missing requested time reads as the ASAP resource text. Unknown names are logged and
        /// come back as "{name}", so the placeholder stays visible in the text.
        /// </summary>
        private string GetValue(string name, IMessagingOrder? order, string siteName)
        {
            switch (name)
            {
                case "ExpectedFinishTime":
                    return order?.ExpectedFinishTime?.ToString("t") ?? string.Empty;

                case "RequestedTime":
                    return order?.RequestedFinishTime?.ToString("t") ?? Resources.ASAP;

                case "SiteName":
                    return siteName;
            }

            _logger.LogError("Unknown text message replaceable parameter {Replaceable}", name);
            return "{" + name + "}";
        }
    }
}
