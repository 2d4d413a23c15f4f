/*
 * Carries everything needed to add an order: identity and source fields, routing, timing
 * thresholds, workflows, items with nested modifiers, station id lists and optional automation
 * times. Its command name is fixed as OrderAdd through the explicit interface member, unlike
 * OrderCommand subclasses whose name comes from the type. Its Id is its own Guid rather than an
 * Order field. The setters store empty extended data and empty per-station timing arrays as null.
 */
namespace Dorroza.State.Commands;

using System;
using System.Collections.Generic;

public class OrderAddCommand : ICommand
{
    private Dictionary<string, string>? _extendedData;

    public Guid Id { get; set; }

    public Guid? Application { get; set; }

    public string? SourceId { get; set; }

    public string? IntegrationOrderId { get; set; }

    public string? SourceChannelId { get; set; }

    public string? SourceChannelName { get; set; }

    public string? SourceDeviceId { get; set; }

    public int? ChannelNumber { get; set; }

    public string? ChannelName { get; set; }

    public int? DestinationNumber { get; set; }

    public string? DestinationName { get; set; }

    public string? Name { get; set; }

    /// <summary>
    /// The explicit implementation keeps the command name apart from the public Name property,
    /// which holds the order's own name and may be null.
    /// </summary>
    string ICommand.Name => "OrderAdd";

    public string? Phone { get; set; }

    public string? Table { get; set; }

    public string? Employee { get; set; }

    public int? Priority { get; set; }

    public bool WasAdvanceOrder { get; set; }

    public DateTimeOffset? RequestedFinishTime { get; set; }

    public TimeSpan? TargetThreshold { get; set; }

    public TimeSpan? EarlyThreshold { get; set; }

    public TimeSpan? LateThreshold { get; set; }

    /// <summary>
    /// Timing, Items, Workflows and StationIds start null despite their non-nullable types, so they
    /// hold a value only once a caller or deserializer sets them.
    /// </summary>
    public ExpectedTimingWithRank Timing { get; set; } = null!;

    public bool RecalculateTiming { get; set; }

    public List<Item> Items { get; set; } = null!;

    public List<Workflow> Workflows { get; set; } = null!;

    public List<StationIdList> StationIds { get; set; } = null!;

    public Dictionary<string, string>? ExtendedData
    {
        get => _extendedData;
        // Empty becomes null: assigning a dictionary with zero entries stores null, as does
        // assigning null, so readers see either null or a non-empty map.
        set => _extendedData = value?.Count > 0 ? value : null;
    }

    public OrderAutomation? Automation { get; set; }

    /// <summary>
    /// Defaults to true, so guest notifications stay on unless this is explicitly set to false.
    /// </summary>
    public bool SendGuestNotifications { get; set; } = true;

    public class Item
    {
        public Guid Id { get; set; }

        public string? SourceId { get; set; }

        public string? SourceGroupId { get; set; }

        public int? Workflow { get; set; }

        public string? Name { get; set; }

        public bool WorkflowMatched { get; set; }

        public bool IgnoreWorkflow { get; set; }

        public int Quantity { get; set; }

        public decimal Price { get; set; }

        public string? Guest { get; set; }

        public string? Notes { get; set; }

        public bool Ignored { get; set; }

        public ItemTiming Timing { get; set; } = null!;

        public int? SettingsItem { get; set; }

        public List<int>? ItemFormats { get; set; } = null!;

        public List<ItemKeyIngredient>? KeyIngredients { get; set; } = null!;

        public Dictionary<int, int>? ServiceItems { get; set; } = null!;

        public List<ItemDuration>? Durations { get; set; } = null!;

        /// <summary>
        /// Modifiers reuse the Item type, so an item can nest modifiers to any depth; these
        /// nullable lists start null.
        /// </summary>
        public List<Item>? Modifiers { get; set; } = null!;

        public ItemAutomation? Automation { get; set; }
    }

    public class ItemAutomation
    {
        public StationAutomation[] Stations { get; set; } = null!;
    }

    /// <summary>
    /// Per-step duration; Station carries an Obsolete attribute in favour of Step.
    /// </summary>
    public class ItemDuration
    {
        [Obsolete("Use Step property instead as of 10/7/25.")]
        public int Station { get; set; }

        public int Step { get; set; }

        public int Duration { get; set; }
    }

    public class ItemKeyIngredient
    {
        public int KeyIngredient { get; set; }

        public int Multiplier { get; set; }
    }

    public class ItemTiming : ExpectedTiming
    {
        private StationTiming[]? _stations;

        /// <summary>
        /// Declared with new, so through an ItemTiming reference this property is used instead of a
        /// same-named member of ExpectedTiming; a zero-length array is stored as null.
        /// </summary>
        public new StationTiming[]? Stations
        {
            get => _stations;
            set => _stations = value?.Length > 0 ? value : null;
        }
    }

    public class OrderAutomation
    {
        public DateTimeOffset? ReleaseTime { get; set; }

        public DateTimeOffset? ReadyTime { get; set; }

        /// <summary>
        /// FinishTime is the only non-nullable automation time here, so when unset it holds
        /// DateTimeOffset.MinValue.
        /// </summary>
        public DateTimeOffset FinishTime { get; set; }

        public DateTimeOffset? FulfillTime { get; set; }
    }

    public class StationAutomation
    {
        public int Station { get; set; }

        public DateTimeOffset? ReleaseTime { get; set; }

        public DateTimeOffset? StartTime { get; set; }

        public DateTimeOffset? FinishTime { get; set; }
    }

    public class StationTiming : ExpectedTiming
    {
        public int Number { get; set; }
    }

    public class Step
    {
        public int Number { get; set; }

        public int Station { get; set; }
         
        public PrintTrigger PrintTrigger { get; set; }

        public int Duration { get; set; }
    }

    public class StationIdList
    {
        public int Station { get; set; }

        public List<Guid> Ids { get; set; } = null!;
    }

    public class Workflow
    {
        public int Number { get; set; }

        public bool ExcludeFromTiming { get; set; }

        public List<Step> Steps { get; set; } = null!;
    }
}
