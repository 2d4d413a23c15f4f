/*
 * Holds a station setting number and a non-empty list of capacity overrides, whose element type
 * comes from StationCapacityOverrideCommand.
 */
using System.ComponentModel.DataAnnotations;

using Dorroza.Settings.DataAnnotations;
using Dorroza.State.Commands;

namespace Dorroza.State.Services;

class StationCapacityOverride
{
    [Setting]
    public int Station { get; set; }
    [Required]
    [MinLength(1)]
    public List<StationCapacityOverrideCommand.Override> Overrides { get; set; } = null!;
}
