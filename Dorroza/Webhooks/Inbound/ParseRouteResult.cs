namespace Dorroza.Webhooks.Inbound;

public class ParseRouteResult(Integrator? integrator = null, Guid? brand = null)
{
    public Guid? Brand = brand;
    public Integrator? Integrator { get; } = integrator;
}
