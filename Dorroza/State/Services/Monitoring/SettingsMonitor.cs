/*
 * Brings station records in state into line with station settings while this node is leader.
 * Leadership and settings events put Station settings into a concurrent queue and wake the
 * backgrounder. ProcessAsync drains that queue, and CheckStationAsync sends an update only when
 * the station is missing or its capacity, reaction time or released items differ. Gaining
 * leadership queues all stations, and losing it clears the queue.
 */
namespace Dorroza.State.Services.Monitoring;

using System.Collections.Concurrent;
using Dorroza.Threading;
using Microsoft.Extensions.Logging;
using Settings;
using Settings.Site;

internal class SettingsMonitor :
	ISettingsMonitor
{
	private readonly IBackgrounder _backgrounder;
	private readonly Communication.Peer.Leadership.ILeaderService _leaderService;
	/// <summary>
	/// Cached leadership value; both null and false block queuing.
	/// </summary>
	private Boolean? _isLeader;
	private readonly ILogger _logger;
	private readonly ISettingsService _settingsService;
	private readonly IState _state;
	private readonly IStateServiceInternal _stateService;
	/// <summary>
	/// Duplicates are allowed, and each entry is checked separately when dequeued.
	/// </summary>
	private readonly ConcurrentQueue<Station> _stationsToCheck = new();

	public SettingsMonitor(
		ISettingsService settingsService,
		IStateServiceInternal stateService,
		IState state,
		Communication.Peer.Leadership.ILeaderService leaderService,
		IBackgrounderFactory backgrounderFactory,
		ILogger<SettingsMonitor> logger)
	{
		this._backgrounder = backgrounderFactory.Create(this.ProcessAsync, logger);
		this._leaderService = leaderService;
		this._logger = logger;
		this._settingsService = settingsService;
		this._state = state;
		this._stateService = stateService;
	}

	internal ConcurrentQueue<Station> StationsToCheck => this._stationsToCheck;

	public void Start()
	{
		// Captured before subscribing; Start itself queues nothing, so checks begin only when an
		// event arrives.
		this._isLeader = this._leaderService.IsLeader;
		this._leaderService.IsLeaderChanged += this.LeaderService_IsLeaderChanged;
		this._settingsService.CapacityChanged += this.SettingsService_CapacityChanged;
		this._settingsService.StationChanged += this.SettingsService_StationChanged;

		// The backgrounder runs on every node; only the handlers check leadership.
		this._backgrounder.Start();
	}

	public void Stop()
	{
		this._leaderService.IsLeaderChanged -= this.LeaderService_IsLeaderChanged;
		this._settingsService.CapacityChanged -= this.SettingsService_CapacityChanged;
		this._settingsService.StationChanged -= this.SettingsService_StationChanged;

		this._backgrounder.Stop();
	}

	private async Task CheckStationAsync(Station settingsStation)
	{
		IStation? station = this._state.GetStation(settingsStation.Number);

		// Converts the station's capacity setting number into a value, which may be null.
		Int32? capacity = this._settingsService.GetCapacityValue(settingsStation.Capacity);

		if (station is null ||
			capacity != station.Capacity ||
			settingsStation.ReactionTime != station.ReactionTime ||
			settingsStation.ReleasedItems != station.ReleasedItems)
		{
			var info = new StationInfo
			{
				Capacity = capacity,
				Number = settingsStation.Number,
				ReactionTime = settingsStation.ReactionTime,
				ReleasedItems = settingsStation.ReleasedItems,
				Type = settingsStation.Type
			};

			await this._stateService.UpdateStationAsync(info);
		}
	}

	private void LeaderService_IsLeaderChanged(Boolean? isLeader)
	{
		this._logger.LogDebug("Processing leader change in settings monitor.");

		this._isLeader = isLeader;

		if (isLeader == true)
		{
			foreach (Station station in this._settingsService.GetStations())
			{
				this._stationsToCheck.Enqueue(station);
			}

			// Wakes only if at least one station was queued.
			if (!this._stationsToCheck.IsEmpty)
			{
				this._backgrounder.Wake();
			}
		}
		else
		{
			this._stationsToCheck.Clear();
		}
	}

	internal async Task<Int32> ProcessAsync(CancellationToken token)
	{
		// Cancellation is checked between stations, so stations not yet processed stay queued.
		while (!token.IsCancellationRequested &&
			this._stationsToCheck.TryDequeue(out Station? station))
		{
			await this.CheckStationAsync(station);
		}

		// Runs only when woken.
		return Backgrounders.NoInterval;
	}

	private void SettingsService_CapacityChanged(Int32 capacityNumber)
	{
		if (this._isLeader != true)
		{
			return;
		}

		// Only stations whose capacity setting equals the changed number are considered, and those
		// not yet in state are skipped. The backgrounder is woken even if nothing was queued.
		var capacityStations = this._settingsService.
			GetStations().
			Where(i => i.Capacity == capacityNumber);

		foreach (Station station in capacityStations)
		{
			if (this._state.GetStation(station.Number) is not null)
			{
				this._stationsToCheck.Enqueue(station);
			}
		}

		this._backgrounder.Wake();
	}

	private void SettingsService_StationChanged(Int32 stationNumber)
	{
		if (this._isLeader != true)
		{
			return;
		}

		// Inactive stations or unknown numbers are not queued.
		Station? station = this._settingsService.GetStation(stationNumber, includeInactive: false);

		if (station is null)
		{
			return;
		}

		this._stationsToCheck.Enqueue(station);
		this._backgrounder.Wake();
	}
}
