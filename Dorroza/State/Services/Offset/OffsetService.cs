/*
 * Holds the current offset in memory and persists it through the state repository. InitializeAsync
 * loads the stored value. SetOffsetAsync writes the new value, purges data, updates memory and
 * raises OffsetChanged, in that order. AdvanceOffsetAsync delegates to a factory-built task that
 * calls SetOffsetAsync back on this instance.
 */
using Dorroza.Data;
using Dorroza.State.Services.Offset.Tasks;

namespace Dorroza.State.Services.Offset;

internal class OffsetService : IOffsetServiceInternal, IOffsetService
{
    private readonly IDataPurger _dataPurger;

    private DateTimeOffset? _offset;

    private readonly Persistence.IStateRepository _repository;

    private readonly IOffsetTaskFactory _taskFactory;

    public event Action<DateTimeOffset, bool>? OffsetChanged;

    public OffsetService(Persistence.IStateRepository repository,
        Tasks.IOffsetTaskFactory taskFactory, IDataPurger dataPurger)
    {
        _dataPurger = dataPurger;
        _repository = repository;
        _taskFactory = taskFactory;
    }

    /// <summary>
    /// Reading this before a value is loaded or set throws InvalidOperationException; check
    /// Initialized first, or use OffsetInternal.
    /// </summary>
    public DateTimeOffset Offset => _offset!.Value;

    public DateTimeOffset? OffsetInternal => _offset;

    public bool Initialized => _offset.HasValue;

    public async Task AdvanceOffsetAsync(DateTimeOffset newOffset,
        CancellationToken cancellationToken)
    {
        var advanceOffset = _taskFactory.CreateAdvanceOffset(newOffset, this);
        await advanceOffset.ExecuteAsync(cancellationToken);
    }

    public async Task InitializeAsync(CancellationToken cancellationToken)
    {
        await _repository.InitializeAsync(cancellationToken);
        _offset = await _repository.GetOffsetAsync(cancellationToken);
    }

    public async Task SetOffsetAsync(DateTimeOffset offset, bool fromSync,
        CancellationToken cancellationToken)
    {
        // The repository is written before anything else, so a failed write leaves _offset
        // unchanged and raises no event.
        await _repository.SetOffsetAsync(offset, cancellationToken);
        // The first offset ever set skips purging, because no earlier offset exists in memory.
        if (_offset != null)
            await _dataPurger.PurgeAsync(offset, cancellationToken);

        _offset = offset;
        OffsetChanged?.Invoke(offset, fromSync);
    }
}
