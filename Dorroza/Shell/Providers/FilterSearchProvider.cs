/*
 * Two records hold filter tallies: overall and in-progress counts, a list of starting characters,
 * and per-destination entries pairing a number and name with a count.
 */
namespace Dorroza.Shell.Providers;

internal sealed record FiltersCounts {
    public List<FiltersDestination> Destinations { get; set; } = [];
    public int AllCount { get; set; }
    public int InProgressCount { get; set; }
    public List<char> StartsWith { get; set; } = [];
}

internal sealed record FiltersDestination {
    public FiltersDestination(int number, string name, int count) {
        Number = number;
        Name = name;
        Count = count;
    }

    /// <summary>
    /// Number is init-only, so it stays fixed after construction while Name and Count can still
    /// change.
    /// </summary>
    public int Number { get; init; }
    public string Name { get; set; }
    public int Count { get; set; }
}
