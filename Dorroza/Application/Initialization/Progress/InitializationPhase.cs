namespace Dorroza.Application.Initialization.Progress;

/// <summary>
/// The phases of application initialization, in the order they run.
/// </summary>
public enum InitializationPhase
{
    Startup,
    ServerCommunication,
    CoreServices,
    Settings,
    PeerCommunication,
    State,
    FinalServices,
}
