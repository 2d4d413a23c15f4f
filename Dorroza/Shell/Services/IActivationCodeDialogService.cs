namespace Dorroza.Shell.Services;

/// <summary>
/// The activation code shown while the device waits to be activated.
/// </summary>
internal interface IActivationCodeDialogService : IDisposable
{
    event Action? OnStateChanged;
    string? Code { get; }
    TimeSpan TimeRemaining { get; }
    bool IsExpired { get; }
    bool IsLoading { get; }
    bool IsSucceed { get; }
    bool Error { get; }
    void Initialize();
    void Cancel();
    Task GenerateNewCodeAsync();
    Task StartCountdownAsync();
}
