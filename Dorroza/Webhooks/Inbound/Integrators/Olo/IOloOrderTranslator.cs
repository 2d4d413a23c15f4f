/*
 * Declares the contract that turns an Olo order into an internal new-order model and also returns
 * a site.
 */
using Dorroza.Api.Order;
using Dorroza.Webhooks.Inbound.Integrators.Olo;
using System.Text.Json;
using Olo = Dorroza.Webhooks.Inbound.Integrators.Olo;

namespace Dorroza.Webhooks.Inbound.Integrators.Olo
{
	internal interface IOloOrderTranslator
	{
		NewOrderInternal Translate(OloOrder oloOrder, out string site);
	}
}
