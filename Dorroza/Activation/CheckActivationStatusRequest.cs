/*
 * Holds the system identifier and code sent to check activation status.
 */
namespace Dorroza.Activation;

public class CheckActivationStatusRequest
{
    public string SystemId { get; set; }

    public string Code { get; set; }
}
