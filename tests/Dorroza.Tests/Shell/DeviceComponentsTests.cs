using Dorroza.Components.Device;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;

namespace Dorroza.Tests.Shell;

public class DeviceComponentsTests
{
    private static ServiceProvider CreateProvider() =>
        new ServiceCollection().AddComponentsServices().BuildServiceProvider(new ServiceProviderOptions { ValidateScopes = true });

    [Fact]
    public async Task WaitService_ClosesEachIndicatorOnce()
    {
        using var provider = CreateProvider();
        var dialogs = provider.GetRequiredService<IDialogService>();
        var closed = new List<IDialogReference>();
        dialogs.OnDialogCloseRequested += (reference, _) => closed.Add(reference);
        var waits = provider.GetRequiredService<IWaitService>();

        var first = await waits.StartWaitAsync("first");
        await waits.StartWaitAsync("second");
        first.Dispose();
        Assert.Single(closed);

        waits.EndWait();
        first.Dispose();
        Assert.Equal(2, closed.Distinct().Count());
        Assert.Equal(2, closed.Count);
    }

    [Fact]
    public async Task PromptConfirm_IsTrueOnlyForTheYesButton()
    {
        using var provider = CreateProvider();
        var dialogs = provider.GetRequiredService<IDialogService>();
        bool? answer = null;
        dialogs.DialogInstanceAddedAsync += reference =>
        {
            reference.Dismiss(answer is null ? DialogResult.Cancel() : DialogResult.Ok(answer.Value));
            return Task.CompletedTask;
        };
        var messages = provider.GetRequiredService<IMessageDialogService>();

        answer = true;
        Assert.True(await messages.PromptConfirmAsync("sure?"));
        answer = false;
        Assert.False(await messages.PromptWarningAsync("sure?"));
        answer = null;
        Assert.False(await messages.PromptConfirmAsync("sure?"));
    }
}
