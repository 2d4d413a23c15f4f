/*
 * Contract that checks a payload against its headers, a secret and a path.
 */
using Microsoft.AspNetCore.Http;

namespace Dorroza.Webhooks.Inbound.Integrators.Olo
{
	internal interface IOloSignatureVerifier
	{
		bool Verify(string payload, IHeaderDictionary headers, string secret, string path);
	}
}
