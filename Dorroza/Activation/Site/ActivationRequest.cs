/*
 * Carries the system identifier sent to ask for a site activation.
 */
namespace Dorroza.Activation.Site;

public class ActivationRequest
{
    public string SystemId { get; set; }
}
