/*
 * Keeps a virtualized list of in-progress make items in step with the provider's events. Added and
 * Updated events schedule a debounced refresh unless a removal animation is still running. Removed
 * marks the start of an animation and schedules a refresh for when it ends, while Recalled
 * refreshes at once. Each refresh re-reads the item count, asks the Virtualize component to query
 * GetVirtualizeItems again, and re-renders. Handlers are attached in OnInitialized and detached in
 * Dispose.
 */
using Dorroza.State;
using Dorroza.Threading;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Dorroza.Shell.Stations.Make.Services;
using Dorroza.Shell.Stations.Make.Providers;
using Dorroza.Shell.Stations.Make.MakeItem;

namespace Dorroza.Shell.Stations.Make
{
	public partial class InProgressContainer : IDisposable
	{
		private const int AnimationDuration = 2000;

		[Parameter]
		public bool FinishOnly { get; set; }

		[Inject]
		private IDebouncerFactory DebouncerFactory { get; set; }

		[Inject]
		private IMakeItemsInProgressProvider MakeItemsInProgressProvider { get; set; }

		private DateTimeOffset? _lastAnimationUtc;

		private IDebouncer _debouncer;
		private IDebouncer _animationDebouncer;

		private Virtualize<IMakeItem>? _virtualizeRef;

		private bool _hasItems;

		private ValueTask<ItemsProviderResult<IMakeItem>> GetVirtualizeItems(
			ItemsProviderRequest request)
		{
			// Reads the whole record list on each request and cuts out the requested window; total
			// is returned so the scroll height matches the full list.
			var items = MakeItemsInProgressProvider.GetRecords();
			var total = items.Count;

			// If we're past the end, return empty
			if (request.StartIndex >= total || request.Count <= 0)
			{
				return ValueTask.FromResult(new ItemsProviderResult<IMakeItem>(
					Array.Empty<IMakeItem>(),
					total));
			}

			// Clamp to available records
			var count = Math.Min(request.Count, total - request.StartIndex);
			// Example: total 10, StartIndex 8, Count 5 gives count 2, so GetRange(8, 2) stays
			// inside the list instead of throwing.
			var slice = items.GetRange(request.StartIndex, count);

			return ValueTask.FromResult(new ItemsProviderResult<IMakeItem>(slice, total));
		}
		protected override void OnInitialized()
		{
			base.OnInitialized();

			// Separate debouncers keep the refreshes timed to animations apart from the routine
			// refreshes for adds and updates.
			_debouncer = DebouncerFactory.Create();
			_animationDebouncer = DebouncerFactory.Create();

			// Seeds the flag before the first render; UpdateAsync keeps it current afterwards.
			_hasItems = MakeItemsInProgressProvider.Count > 0;

			MakeItemsInProgressProvider.Added += OnAdded;
			MakeItemsInProgressProvider.Updated += OnUpdated;
			MakeItemsInProgressProvider.Recalled += OnRecalled;
			MakeItemsInProgressProvider.Removed += OnRemoved;
		}

		public override void Dispose()
		{
			// Unsubscribing matters because the provider is a singleton and its event delegates
			// would otherwise keep calling into this disposed component.
			MakeItemsInProgressProvider.Added -= OnAdded;
			MakeItemsInProgressProvider.Updated -= OnUpdated;
			MakeItemsInProgressProvider.Recalled -= OnRecalled;
			MakeItemsInProgressProvider.Removed -= OnRemoved;

			_animationDebouncer.Dispose();
			_debouncer.Dispose();

			base.Dispose();
		}

		private void OnDisappearing()
		{
			// Records the start of the animation so IsAnimating holds off add and update refreshes
			// for AnimationDuration milliseconds.
			_lastAnimationUtc = DateTimeOffset.UtcNow;

			// Debounce ensures refresh happens after animation completes
			_animationDebouncer.Debounce(AnimationDuration, () =>
			{
				// InvokeAsync runs UpdateAsync through the component's dispatcher, whatever
				// context the debounce callback runs on.
				InvokeAsync(UpdateAsync);
			});
		}

		private bool IsAnimating()
		{
			// A removal at time t gives an end of t + 2000 ms, and IsAnimating is true until then;
			// before any removal the end is null and the result is false.
			var animationEnd =
				_lastAnimationUtc?.AddMilliseconds(AnimationDuration);

			return animationEnd is not null && animationEnd > DateTimeOffset.UtcNow;
		}

		private void OnRemoved(IMakeItem makeItem)
		{
			// Each removal moves the start forward, so a burst of removals lengthens the time in
			// which adds and updates are skipped.
			_lastAnimationUtc = DateTimeOffset.UtcNow;

			// Debounce ensures refresh happens after animation completes
			_animationDebouncer.Debounce(AnimationDuration, () =>
			{
				InvokeAsync(UpdateAsync);
			});
		}

		private void OnAdded(IMakeItem makeItem)
		{
			// A skipped add is not lost, because the refresh scheduled by the removal re-reads the
			// provider once the animation ends.
			if (IsAnimating())
			{
				return;
			}

			_debouncer.Debounce(DebounceDelay, () =>
			{
				InvokeAsync(UpdateAsync);
			});
		}

		private void OnRecalled(IMakeItem makeItem)
		{
			/// This a user action so immediate refresh takes precedence over animation
			InvokeAsync(UpdateAsync);
		}

		private void OnUpdated()
		{
			if (IsAnimating())
			{
				return;
			}

			_debouncer.Debounce(DebounceDelay, () =>
			{
				InvokeAsync(UpdateAsync);
			});
		}

		private async Task UpdateAsync()
		{
			// Recomputed on each refresh so the flag follows the provider count after adds and
			// removals.
			_hasItems = MakeItemsInProgressProvider.Count > 0;

			/// Very quick catch-up refresh of the virtualize component to show the current items
			/// without waiting for the next debounce cycle
			if (_virtualizeRef is not null)
			{
				// The reference stays null until the Virtualize component has rendered; in that
				// case only the re-render below runs.
				await _virtualizeRef.RefreshDataAsync();
			}

			ReRender();
		}
	}
}
