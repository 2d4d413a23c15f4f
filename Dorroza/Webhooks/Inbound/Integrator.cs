namespace Dorroza.Webhooks.Inbound;

/// <summary>
/// The platforms whose webhooks can be received, named in the webhook route.
/// </summary>
public enum Integrator
{
    Olo = 1
}
