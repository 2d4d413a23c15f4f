using Dorroza.Settings.Site;

namespace Dorroza.Shell.Services;

/// <summary>
/// The filter the user has selected.
/// </summary>
internal interface ISelectedFilterService
{
    event Action? Changed;
    int? Destination { get; set; }
    StatusFilterType Status { get; set; }
    char? StartsWith { get; set; }
}
