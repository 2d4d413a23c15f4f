namespace Dorroza.Shell.Services;

/// <summary>
/// Finishes every order of the current station.
/// </summary>
internal interface IFinishAllService
{
    bool DelayDisabled { get; set; }
    bool Running { get; }
    Task FinishAllAsync();
}
