namespace Dorroza.Shell.Services;

/// <summary>
/// Represents a Filter
/// </summary>
internal record FilterRecord(string Name, int? Destination, bool InProgress);
