/*
 * Keeps running totals for one station, covering finished orders, finished make items, rejected
 * make items, reaction times and sampled in-progress counts, and turns them into rounded averages
 * and percentages. Each Update method changes its totals and then recomputes the derived values
 * that depend on them; a change event goes out through the event dispatcher only when a derived
 * value actually changes. Capacity has two views: a moving average over the last ten minutes of
 * samples for timing, and an average over every sample for reporting, both raised to at least the
 * default capacity. Before the first sample both fall back to the configured capacity, which may
 * be null.
 */
using Microsoft.Extensions.Logging;

namespace Dorroza.State
{
    internal class StationMetrics : IStationMetricsInternal
    {
        private readonly int? _configuredCapacity;

        private int? _averageMakeItemDuration;

        private int? _averageOrderDuration;
        
        private int? _averageOrderOnTime;
        private int? _averageReactionTime;
        /// <summary>
        /// Used as the lower bound for both capacity averages; it is 1 when no capacity is
        /// configured.
        /// </summary>
        private readonly int _defaultCapacity;
        private readonly IEventDispatcher _eventDispatcher;
        /// <summary>
        /// Cleared by every update except UpdateCapacity.
        /// </summary>
        private bool _isPlaceholder;

        private int? _makeItemAccuracy;
        private int? _makeItemAverageOnTime;
        /// <summary>
        /// A set, so rejecting the same item twice counts once.
        /// </summary>
        private readonly HashSet<Guid> _rejectedMakeItems;
        /// <summary>
        /// Counts reaction time samples and serves as the divisor for the average reaction time.
        /// </summary>
        private int _startedMakeItems;
        private readonly int _station;
        private int _totalDuration;
        private int _totalMakeItemDuration;
        private int _totalMakeItems;
        private int _totalOnTimeMakeItems;
        private int _totalOnTimeOrders;
        private int _totalOrders;
        private int _totalReactionTime;
        
        // Track capacity data for timing vs reporting
        private List<(DateTimeOffset Time, int InProgressCount)> _capacityHistory;
        private int? _capacityForTiming;
        private int? _averageCapacityForPeriod;
        private int _totalCapacitySum;
        private int _totalCapacityCount;

        public StationMetrics(int station, int? defaultCapacity, IEventDispatcher eventDispatcher)
        {
            _configuredCapacity = defaultCapacity;

            _defaultCapacity = defaultCapacity ?? 1;
            
            _eventDispatcher = eventDispatcher;

            _rejectedMakeItems = new HashSet<Guid>();

            _station = station;
            
            _capacityHistory = new List<(DateTimeOffset, int)>();
        }

        public int? AverageOrderDuration => _averageOrderDuration;
        
        public int? AverageMakeItemDuration => _averageMakeItemDuration;
        
        public int? AverageReactionTime => _averageReactionTime;

        public int? MakeItemAverageOnTime => _makeItemAverageOnTime;

        public int? AverageOrderOnTime => _averageOrderOnTime;

        public int? MakeItemAccuracy => _makeItemAccuracy;

        public bool IsPlaceholder => _isPlaceholder;

        public int Station => _station;
        
        /// <summary>
        /// Returns the configured capacity until UpdateCapacity has run once.
        /// </summary>
        public int? Capacity => _capacityForTiming ?? _configuredCapacity;
        public int? AverageCapacity => _averageCapacityForPeriod ?? _configuredCapacity;

        public event Action<int>? AverageOrderDurationChanged;
        public event Action<int>? AverageMakeItemDurationChanged;
        public event Action<int>? AverageReactionTimeChanged;
        public event Action<int>? MakeItemAverageOnTimeChanged;
        public event Action<int>? AverageOrderOnTimeChanged;
        public event Action<int>? MakeItemAccuracyChanged;
        public event Action<int>? CapacityChanged;
        public event Action<int>? AverageCapacityChanged;

        /// <summary>
        /// With add false the method undoes an earlier add, so it must get the same duration and
        /// predicted duration to reverse the on-time count as well. An order is on time when its
        /// duration does not exceed the prediction, so 300 against 300 counts.
        /// </summary>
        public void UpdateOrderMetrics(int duration, int predictedDuration, bool add)
        {
            _isPlaceholder = false;

            if (add)
            {
                _totalOrders++;

                _totalDuration += duration;

                if (duration <= predictedDuration) _totalOnTimeOrders++;
            }
            else
            {
                _totalOrders--;

                _totalDuration -= duration;

                if (duration <= predictedDuration) _totalOnTimeOrders--;
            }

            UpdateAverageOrderDuration();

            UpdateAverageOrderOnTime();
        }

        /// <summary>
        /// Works like UpdateOrderMetrics for make items, and also recomputes accuracy because the
        /// item total changed.
        /// </summary>
        public void UpdateMakeItemMetrics(int duration, int predictedDuration, bool add)
        {
            _isPlaceholder = false;

            if (add)
            {
                _totalMakeItems++;

                _totalMakeItemDuration += duration;

                if (duration <= predictedDuration) _totalOnTimeMakeItems++;
            }
            else
            {
                _totalMakeItems--;

                _totalMakeItemDuration -= duration;

                if (duration <= predictedDuration) _totalOnTimeMakeItems--;
            }

            UpdateAverageMakeItemDuration();

            UpdateMakeItemAverageOnTime();

            UpdateMakeItemAccuracyRate();
        }

        /// <summary>
        /// Accuracy is the share of make items not rejected, so 10 items with 2 rejected give 80.
        /// Removing an item with UpdateMakeItemMetrics does not remove its rejection.
        /// </summary>
        public void UpdateMakeItemAccuracyForRejection(Guid item)
        {
            _isPlaceholder = false;

            _rejectedMakeItems.Add(item);

            UpdateMakeItemAccuracyRate();
        }

        /// <summary>
        /// Every sample feeds both the ten-minute window and the all-time sum and count.
        /// </summary>
        public void UpdateCapacity(int inProgressCount, DateTimeOffset currentTime)
        {
            // Add to history for timing calculations
            _capacityHistory.Add((currentTime, inProgressCount));
            _totalCapacitySum += inProgressCount;
            _totalCapacityCount++;
            
            // Remove old entries not needed for timing (10 minute window)
            var cutoff = currentTime - TimeSpan.FromMinutes(10);
            // Samples exactly ten minutes old are kept, since the cutoff comparison is inclusive;
            // the sample just added always survives.
            _capacityHistory = _capacityHistory.Where(x => x.Time >= cutoff).ToList();

            RecalculateCapacityForTiming();
            RecalculateAverageCapacityForPeriod();
        }

        public void UpdateReactionTime(int reactionTime)
        {
            _isPlaceholder = false;

            _totalReactionTime += reactionTime;

            _startedMakeItems++;

            // The average starts null, so the first sample always raises the event, even for 0.
            var averageReactionTime = CalculateAverage(_totalReactionTime, _startedMakeItems, false);

            if (_averageReactionTime != averageReactionTime)
            {
                _averageReactionTime = averageReactionTime;

                Raise(AverageReactionTimeChanged, _averageReactionTime.Value);
            }
        }

        private void RecalculateCapacityForTiming()
        {
            if (_capacityHistory.Count == 0)
            {
                UpdateProperty(ref _capacityForTiming, _defaultCapacity, CapacityChanged);
                return;
            }
            
            // Takes the window mean, rounds it down, then raises it to the default: samples 2, 3,
            // 3 give 2.67, then 2, and with a default of 4 the result is 4.
            var average = (int)Math.Max(Math.Floor(_capacityHistory.Average(x => x.InProgressCount)), _defaultCapacity);
            UpdateProperty(ref _capacityForTiming, average, CapacityChanged);
        }
        
        private void RecalculateAverageCapacityForPeriod()
        {
            if (_totalCapacityCount == 0)
            {
                UpdateProperty(ref _averageCapacityForPeriod, _defaultCapacity, AverageCapacityChanged);
                return;
            }
            
            // Uses the same floor and lower bound as the timing value, but over every sample since
            // construction: a sum of 7 over 3 samples gives 2 with the default of 1.
            var average = (int)Math.Max(Math.Floor((double)_totalCapacitySum / _totalCapacityCount), _defaultCapacity);
            UpdateProperty(ref _averageCapacityForPeriod, average, AverageCapacityChanged);
        }

        /// <summary>
        /// Returns 0 when either input is 0, which also covers having no items yet. Math.Round
        /// rounds halves to even, so 5 over 2 gives 2, and 7 of 9 as a percentage gives 77.78, then
        /// 78.
        /// </summary>
        private static int CalculateAverage(int dividend, int divisor, bool calculateAsPercentage)
        {
            if (dividend == 0 || divisor == 0) return 0;

            // If calculating a percentage based off what will be int? values anyway, we can just Round here and
            // save a Round/Floor operation on the consuming end.
            if (calculateAsPercentage)
                return (int)Math.Round(dividend * 1d / divisor * 100);
            
            return (int)Math.Round(dividend * 1d / divisor);
        }

        private void UpdateAverageOrderDuration()
        {
            // The old value is kept for comparison; because it starts null, the first recompute
            // raises the event even when the result is 0.
            var averageOrderDuration = _averageOrderDuration;

            _averageOrderDuration = CalculateAverage(_totalDuration, _totalOrders, false);

            if (_averageOrderDuration != averageOrderDuration)
                Raise(AverageOrderDurationChanged, _averageOrderDuration.Value);
        }

        private void UpdateAverageMakeItemDuration()
        {
            var averageMakeItemDuration = _averageMakeItemDuration;

            _averageMakeItemDuration = CalculateAverage(_totalMakeItemDuration, _totalMakeItems, false);

            if (_averageMakeItemDuration != averageMakeItemDuration)
                Raise(AverageMakeItemDurationChanged, _averageMakeItemDuration.Value);
        }

        private void UpdateMakeItemAverageOnTime()
        {
            var makeItemAverageOnTime = _makeItemAverageOnTime;

            _makeItemAverageOnTime = CalculateAverage(_totalOnTimeMakeItems, _totalMakeItems, true);

            if (_makeItemAverageOnTime != makeItemAverageOnTime)
                Raise(MakeItemAverageOnTimeChanged, _makeItemAverageOnTime.Value);
        }

        private void UpdateAverageOrderOnTime()
        {
            var averageOrderOnTime = _averageOrderOnTime;

            _averageOrderOnTime = CalculateAverage(_totalOnTimeOrders, _totalOrders, true);

            if (_averageOrderOnTime != averageOrderOnTime)
                Raise(AverageOrderOnTimeChanged, _averageOrderOnTime.Value);
        }

        private void UpdateMakeItemAccuracyRate()
        {
            var makeItemAccuracy = _makeItemAccuracy;

            // With 0 make items this yields 0, whatever the number of rejections.
            _makeItemAccuracy = CalculateAverage(_totalMakeItems - _rejectedMakeItems.Count, _totalMakeItems, true);

            if (_makeItemAccuracy != makeItemAccuracy)
                Raise(MakeItemAccuracyChanged, _makeItemAccuracy.Value);
        }

        /// <summary>
        /// Compares before writing, so the event fires only on a real change.
        /// </summary>
        private void UpdateProperty(ref int? field, int newValue, Action<int>? changedEvent)
        {
            if (field != newValue)
            {
                field = newValue;
                Raise(changedEvent, newValue);
            }
        }

        private void Raise(Action<int>? action, int value)
        {
            // The handler and value are captured now; the dispatcher decides when they run.
            if (action is not null) _eventDispatcher.Dispatch(() => action(value));
        }
    }
}
