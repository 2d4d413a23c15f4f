namespace Dorroza.Printing.Documents.Generation;

/// <summary>
/// Disposes several handles as one, in the order given; null handles are skipped.
/// </summary>
internal class CompositeDisposable(params IDisposable?[] disposables) : IDisposable
{
    private readonly IDisposable?[] _disposables = disposables;

    public void Dispose()
    {
        foreach (var disposable in _disposables)
            disposable?.Dispose();
    }
}
