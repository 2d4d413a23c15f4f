using MudBlazor;

namespace Dorroza.Components.Device;

/// <summary>
/// Wait indicators as MudBlazor dialogs that close only through this service.
/// </summary>
internal class WaitService : IWaitService
{
    private static DialogOptions Options => new()
    {
        BackdropClick = false,
        CloseButton = false,
        CloseOnEscapeKey = false,
        NoHeader = true
    };

    private readonly IDialogService _dialogService;
    private readonly List<WaitInstance> _instances = [];

    public WaitService(IDialogService dialogService)
    {
        _dialogService = dialogService;
    }

    public async Task<IWaitInstance> StartWaitAsync(string? message = null)
    {
        var parameters = new DialogParameters<WaitDialog> { { x => x.Message, message } };
        IDialogReference reference = await _dialogService.ShowAsync<WaitDialog>(null, parameters, Options);

        var instance = new WaitInstance(this, reference);
        lock (_instances)
        {
            _instances.Add(instance);
        }

        return instance;
    }

    public void EndWait()
    {
        List<WaitInstance> instances;
        lock (_instances)
        {
            instances = [.. _instances];
        }

        foreach (WaitInstance instance in instances)
        {
            instance.Dispose();
        }
    }

    private void Close(WaitInstance instance)
    {
        lock (_instances)
        {
            // Closed once: a second Dispose, or EndWait after Dispose, finds nothing to remove.
            if (!_instances.Remove(instance))
                return;
        }

        instance.Reference.Close();
    }

    private sealed class WaitInstance(WaitService service, IDialogReference reference) : IWaitInstance
    {
        public IDialogReference Reference { get; } = reference;

        public void Dispose() => service.Close(this);
    }
}
