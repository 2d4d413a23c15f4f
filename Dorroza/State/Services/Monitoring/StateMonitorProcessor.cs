/*
 * Fans events out to the day part, offset and capacity schedule monitors, and combines their
 * ProcessAsync results into a single wait.
 */
namespace Dorroza.State.Services.Monitoring;

using CapacitySchedules;
using Dorroza.Threading;

internal class StateMonitorProcessor :
	IStateMonitorProcessor
{
	private readonly ICapacityScheduleMonitor _capacityScheduleMonitor;
	private readonly IDayPartMonitor _dayPartMonitor;
	private readonly IOffsetMonitor _offsetMonitor;

	public StateMonitorProcessor(
		IDayPartMonitor dayPartMonitor,
		IOffsetMonitor offsetMonitor,
		ICapacityScheduleMonitor capacityScheduleMonitor)
	{
		this._capacityScheduleMonitor = capacityScheduleMonitor;
		this._dayPartMonitor = dayPartMonitor;
		this._offsetMonitor = offsetMonitor;
	}

	/// <summary>
	/// All three monitors receive the same host.
	/// </summary>
	public void Initialize(IStateMonitorHost host)
	{
		this._dayPartMonitor.Initialize(host);
		this._offsetMonitor.Initialize(host);
		this._capacityScheduleMonitor.Initialize(host);
	}

	public void OnActiveDayPartChanged() => this._offsetMonitor.OnDayPartChanged();

	public void OnCapacityChanged() => this._capacityScheduleMonitor.OnCapacityChanged();

	public void OnCapacityScheduleChanged() => this._capacityScheduleMonitor.OnCapacityScheduleChanged();

	public void OnDayPartSettingsChanged() => this._dayPartMonitor.OnDayPartChanged();

	public void OnIsLeaderChanged()
	{
		this._dayPartMonitor.OnIsLeaderChanged();
		this._capacityScheduleMonitor.OnIsLeaderChanged();
	}

	public void OnOffsetChanged(DateTimeOffset newOffset) => this._offsetMonitor.OnOffsetChanged(newOffset);

	public async Task<Int32> ProcessAsync(CancellationToken cancellationToken)
	{
		// The three monitors run one after another on every pass, in this fixed order.
		Int32 wait = await this._dayPartMonitor.ProcessAsync(cancellationToken);

		Int32 offsetInterval = await this._offsetMonitor.ProcessAsync(cancellationToken);

		// The smallest interval wins and NoInterval is ignored. Example: day part NoInterval,
		// offset 5000, schedule 2000 gives 2000; if all three return NoInterval, NoInterval is
		// returned.
		if (offsetInterval != Backgrounders.NoInterval)
		{
			if (wait == Backgrounders.NoInterval || offsetInterval < wait)
			{
				wait = offsetInterval;
			}
		}

		Int32 capacityScheduleInterval = await this._capacityScheduleMonitor.ProcessAsync(cancellationToken);

		if (capacityScheduleInterval != Backgrounders.NoInterval)
		{
			if (wait == Backgrounders.NoInterval || capacityScheduleInterval < wait)
			{
				wait = capacityScheduleInterval;
			}
		}

		return wait;
	}
}
