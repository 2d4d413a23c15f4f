namespace Dorroza.Components.Device;

/// <summary>
/// One open wait indicator; disposing it closes the indicator.
/// </summary>
public interface IWaitInstance : IDisposable
{
}
