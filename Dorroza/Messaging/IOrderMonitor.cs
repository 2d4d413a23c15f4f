namespace Dorroza.Messaging;

/// <summary>
/// Forwards order and advance order changes to the messaging targets while initialized.
/// </summary>
internal interface IOrderMonitor {
    void Initialize();
    void Terminate();
}
