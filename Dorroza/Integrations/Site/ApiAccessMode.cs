/*
 * Ways an application may reach the API. None is zero and the default.
 */
namespace Dorroza.Integrations.Site;

public enum ApiAccessMode
{
    None,

    Hosted,

    Local,

    Hybrid
}
