using Dorroza.Settings.Site;

namespace Dorroza.Shell.Services;

/// <inheritdoc cref="ISelectedFilterService"/>
/// <summary>
/// Holds the currently selected filter values and notifies observers on change.
/// Setting the destination clears the starting letter; setting the status clears both
/// the destination and the starting letter.
/// </summary>
internal sealed class SelectedFilterService : ISelectedFilterService, IDisposable {
	private readonly ICurrentStation _currentStation;
	private readonly Dorroza.Settings.ISettingsService _settingsService;

	private int? _destination;
	private char? _startsWith;
	private StatusFilterType _status;

	public event Action? Changed;

	public int? Destination {
		get => _destination;
		set {
			if (_destination == value) return;
			_destination = value;
			_startsWith = null;
			RaiseChanged();
		}
	}

	public StatusFilterType Status {
		get => _status;
		set {
			// Setting the same status returns early, so destination and starting letter are kept
			// and no event fires.
			if (_status == value) return;
			_status = value;
			_destination = null;
			_startsWith = null;
			RaiseChanged();
		}
	}

	public char? StartsWith {
		get => _startsWith;
		set {
			if (_startsWith == value) return;
			_startsWith = value;
			RaiseChanged();
		}
	}

	public SelectedFilterService(ICurrentStation currentStation, Dorroza.Settings.ISettingsService settingsService) {
		_currentStation = currentStation;
		_settingsService = settingsService;
		_settingsService.StationChanged += OnStationChanged;
		InitializeFilters();
	}

	/// <summary>
	/// Unsubscribes so the settings service stops calling into this instance.
	/// </summary>
	public void Dispose() => _settingsService.StationChanged -= OnStationChanged;

	private void OnStationChanged(int number) {
		// Station-change events for any other station are ignored; only the current station's
		// settings reset the filters.
		if (number != _currentStation.Settings.Number) return;
		// Settings of the current station changed; re-initialize from them
		InitializeFilters();
		// InitializeFilters writes the field directly without notifying, so listeners are told
		// here.
		RaiseChanged();
	}

	private void InitializeFilters() {
		// Only InProgress and All are accepted as a default; any other value throws, including
		// from the constructor.
		_status = _currentStation.Settings.FilterDefault switch {
			StatusFilterType.InProgress => StatusFilterType.InProgress,
			StatusFilterType.All => StatusFilterType.All,
			_ => throw new ArgumentOutOfRangeException(nameof(_currentStation.Settings.FilterDefault)),
		};
	}

	private void RaiseChanged() => Changed?.Invoke();
}
